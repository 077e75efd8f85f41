/*
 * Sweeps the object along -z at 0.95 units per second, wrapping it from -7.5 back to 7.5.
 */
using UnityEngine;

public class ScanLineMover : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		moveScanLine();
	}

	void moveScanLine(){
		transform.position-=new Vector3(0,0,0.95f)*Time.deltaTime;
		if(transform.position.z<-7.5f){
			transform.position=new Vector3(transform.position.x,transform.position.y,7.5f);
		}
	}
}
