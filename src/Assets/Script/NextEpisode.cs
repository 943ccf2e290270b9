/*
 * Loads the scene named in nextEpisode on the first frame any key or mouse button is pressed.
 */
using UnityEngine;

[System.Serializable]
public class NextEpisode : MonoBehaviour {
	public string nextEpisode;

	void Update() {
		if (Input.anyKeyDown) {
			Application.LoadLevel (nextEpisode);
		}
	}
}
