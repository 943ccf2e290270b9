/*
 * Loads the scene named in next_level once anything enters this object's trigger collider.
 */
using UnityEngine;

[System.Serializable]
public class Exit : MonoBehaviour {
	public string next_level;

	void OnTriggerEnter() {
		Debug.Log ("next level: " + next_level);
		Application.LoadLevel(next_level);
	}
}
