/*
 * Arrow-key control for a physics body: up jumps at most twice before the next landing, and left
 * or right push sideways only while total speed is under 5.
 */
using UnityEngine;

[System.Serializable]
public class Player : MonoBehaviour {
	
	int jumpCount;
	
	void Start () {jumpCount = 0;}
	
	void Update () {
	 if(Input.GetKeyDown(KeyCode.UpArrow)){
	  if(jumpCount < 2){
	   jumpCount++;
	   gameObject.rigidbody.AddForce(Vector3.up* 300.0f,ForceMode.Impulse);
	  }
	 }
	 
	 if(Input.GetKey(KeyCode.RightArrow)){
	  if((gameObject.rigidbody.velocity).magnitude<5)
	  gameObject.rigidbody.AddForce(Vector3.right*100.0f,ForceMode.Impulse);
	 }
	
	 if(Input.GetKey(KeyCode.LeftArrow)){
	  if((gameObject.rigidbody.velocity).magnitude<5)
	  gameObject.rigidbody.AddForce(Vector3.left*100.0f,ForceMode.Impulse);
	 }	 
	}
	
	void OnCollisionEnter(Collision c){
	 Debug.Log(c.contacts[0].normal.y);
	 if(c.gameObject.tag=="Floor"){
	  // Only a mostly upward first contact normal (y above 0.5) on a Floor-tagged object counts as
	  // a landing and restores both jumps.
	  if(c.contacts[0].normal.y > 0.5f)
	  jumpCount=0;
	 }
	}
}
