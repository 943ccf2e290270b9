/*
 * Toggles an on/off flag when the Player-tagged object presses Space inside this trigger, and logs
 * the change with the frequency.
 */
using UnityEngine;

[System.Serializable]
public class Switch : MonoBehaviour {
	
	public int frequency;
	bool on;
	
	void Start () {
		on = false;
	}
	
	void Update () {
		
	}
	
	void OnTriggerStay(Collider c){
		if( c.gameObject.tag == "Player" && Input.GetKeyDown(KeyCode.Space)){
			on = !on;
			Debug.Log("Turning " + (on? "on" : "off") + " frequency " + frequency);
		}
	}
}
