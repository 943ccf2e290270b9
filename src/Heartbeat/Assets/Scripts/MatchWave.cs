/*
 * Each frame, after every Update has run, tints each Marker-tagged cube by how close it lies
 * horizontally to its nearest other marker. The arrow keys also slide the phase of the RenderWave
 * on WaveLine3.
 */
using UnityEngine;

[System.Serializable]
public class MatchWave : MonoBehaviour {
	
	void Start () {
	
	}
	
	void LateUpdate(){
		
		GameObject[] markers = GameObject.FindGameObjectsWithTag("Marker");
		
		foreach(GameObject ua in markers){
			
			// The object's x scale is the starting bound, and only the x gap counts, so markers at
			// different heights can still match.
			float mindis = this.gameObject.transform.localScale.x;	//Search aka mindis = xScale
			
			foreach(GameObject ub in markers){
				if(ua == ub)
					continue;
				float dis = Mathf.Abs((ua.transform.position - ub.transform.position).x);
				
				if(dis < mindis)	mindis = dis;
			}
		
			// The thresholds nest: under 0.2 gives green, under 0.5 blue, and under 1 yellow. At 1
			// or more, the colour is left unchanged.
			if(mindis < 0.2f)
				ua.renderer.material.color = Color.green;
			else if(mindis < 0.5f){
				if(ua.renderer.material.color != Color.green)
				ua.renderer.material.color = Color.blue;}
			else if(mindis < 1){
				if(ua.renderer.material.color != Color.green && ua.renderer.material.color != Color.blue)
				ua.renderer.material.color = Color.yellow;}
			
		}   //End of foreach
		
		
	var myLine=GameObject.Find("WaveLine3").GetComponent("RenderWave") as RenderWave;
		
	if(Input.GetKey(KeyCode.RightArrow))	//Right Key
		myLine.phase -= 0.002f;
		
	if(Input.GetKey(KeyCode.LeftArrow))	//Left Key
		myLine.phase += 0.002f;	
		
	}
	
}
