/*
 * Restarts the level by reloading the current scene, by index, once anything enters this trigger.
 */
using UnityEngine;

[System.Serializable]
public class Hole : MonoBehaviour {
	void OnTriggerEnter() {
		Application.LoadLevel (Application.loadedLevel);
	}
}
