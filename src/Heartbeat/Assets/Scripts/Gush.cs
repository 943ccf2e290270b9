/*
 * Pushes any rigidbody staying inside this trigger along this object's forward axis, once every
 * physics step.
 */
using UnityEngine;

[System.Serializable]
public class Gush : MonoBehaviour {
	
	void Start () {}
	
	void Update () {}
	
	void  OnTriggerStay ( Collider  c  )  {
	   c.gameObject.rigidbody.AddForce(gameObject.transform.forward*100.0f, ForceMode.Impulse);
	}
}
