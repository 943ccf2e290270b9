/*
 * Samples a scrolling sine wave at 512 points into this object's LineRenderer each frame. Each
 * local maximum gets a small red Marker-tagged cube parented to the wave, and the previous frame's
 * markers and their materials are destroyed first.
 */
using UnityEngine;

[System.Serializable]
public class Peak {
	public int i;
	public float x;
	public float y;
	public GameObject marker;
	
	public Peak(int ii, float xx, float yy, GameObject go){
		x = xx;	y = yy;	i = ii;
		
		marker = GameObject.CreatePrimitive(PrimitiveType.Cube);
		marker.transform.parent = go.transform;
		marker.transform.localScale = marker.transform.localScale * 0.3f;
		marker.transform.localPosition = new Vector3(x,y,marker.transform.localPosition.z);
		marker.transform.localPosition = new Vector3(marker.transform.localPosition.x,marker.transform.localPosition.y,go.transform.position.z-1);
		
		marker.renderer.material.color = Color.red;
		marker.tag = "Marker";
		// A peak within 0.01 of the centre starts the wave's audio if it is idle, with pitch 1 -
		// 1/frequency: 0 at frequency 1, 0.5 at frequency 2.
		if( Mathf.Abs(x) < 0.01f && !go.audio.isPlaying) {
			go.audio.pitch = 1f- 1f /((RenderWave)go.GetComponent("RenderWave")).frequency;
			go.audio.Play();
		}
	}
	
}



[System.Serializable]
public class RenderWave : MonoBehaviour {
	public float phase;
	public float frequency;
	public float speed;
	
	int n;
	int peak_count;
	Peak[] peak_list;
	
	public RenderWave (){
		frequency = 1; speed = 0.1f;
		n = 512;
	}
	
	void Start () {
	
	}
	
	void Update () {
		
		for(int i=0; i < peak_count; i++){
		  Destroy(peak_list[i].marker.renderer.material);
		  Destroy(peak_list[i].marker);
		}
		
		LineRenderer lineRenderer = this.gameObject.renderer as LineRenderer;
		lineRenderer.SetVertexCount(n);
		
		
		//Container to add peaks
		peak_count = 0;
		peak_list = new Peak[n];
		
		//For Peaks
		bool init = true;
		int direction = 0;
		float last_x = 0.0F;
		float last_y = 0.0F;
		
		for(int ind = 0; ind < n ; ind++){
			float x = (1.0F * ( ind - n / 2.0F) / n );		//-0.5 < x < +0.5
			float y = Mathf.Sin(frequency*Mathf.PI*2.0f*(phase+Time.time*speed+(1.0F * ind)/n));
			//Create peaks
			if (direction == 0){
				if(init){
					init = false;
				} 
				else
					direction = (int)Mathf.Sign(y - last_y);
			}
			else if (direction > 0){ //Add peak
				if(y < last_y){
					peak_list[peak_count++] = new Peak(ind-1,last_x,last_y,gameObject);
					direction *= -1;
				}
			}
			else if(y > last_y)	direction *= -1;
			
			
			last_x = x;		//Last Value of x in set of n
			last_y = y;
			
			//Plot the Wave
			lineRenderer.SetPosition(ind,new Vector3(x,y,0));
		}//End of iterator		
	}//End of Update void
}
