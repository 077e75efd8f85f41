/*
 * Drifts a cloud along x toward the opposite side, removing it beyond x ±25.
 */
using UnityEngine;

public class CloudMover : MonoBehaviour {

	float speed;
	float dir;

	void Awake(){
		// The integer overload gives a whole speed from 2 to 11.
		speed=Random.Range(2,12);
		if(transform.position.x >=0){dir=-1.0f;}
		else{dir=1.0f;}
	}

	void Update(){
		transform.position+=new Vector3(0.1f*dir,0,0.035f)*Time.deltaTime*speed;
		if(transform.position.x>25.0f || transform.position.x<-25.0f){
			Destroy(gameObject);
		}
	}
}
