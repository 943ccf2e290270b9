/*
 * Loops the platform through the world positions of its Waypoints children, which are read once at
 * Start in child order, and pushes bodies it touches along its own velocity.
 */
using UnityEngine;

[System.Serializable]
public class MovingPlatform : MonoBehaviour {
	
	Vector3[] waypoints;
	public int currentPoint;
	public Vector3 velocity;
	int startTime;
	
	void  Start () {
	Transform wp = this.gameObject.transform.Find("Waypoints");
	waypoints = new Vector3[wp.childCount];
	int i = 0;
	foreach(Transform t in wp)
	 waypoints[ i++] = t.position;
	 gameObject.transform.position = waypoints[currentPoint];
	}
	
	void Update () {
		if(Vector3.Distance(gameObject.transform.position, waypoints[currentPoint])<0.3f)
		 gotoNextPoint();
		
		// Velocity follows the segment that leads into the current target, at speed 3. For
		// example, with 3 waypoints and target 0, the previous waypoint is 2.
		int previous = (currentPoint + waypoints.Length - 1)%waypoints.Length;	
		gameObject.rigidbody.velocity = Vector3.Normalize(waypoints[currentPoint] - waypoints[previous])*3.0f;
	}
	
	public void gotoNextPoint(){
		if(++currentPoint == waypoints.Length)
			currentPoint = 0;
	}			
	
	void OnCollisionStay(Collision c){
	    if(c.contacts[0].normal.y <0){
	       c.gameObject.rigidbody.AddForce(gameObject.rigidbody.velocity,ForceMode.Impulse);
	    }
	}
}
