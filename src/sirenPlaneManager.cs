/*
 * Plays a siren once at start, pulses the material alpha between 0 and 0.4, and destroys the
 * object after 7.5 seconds.
 */
using UnityEngine;

public class sirenPlaneManager : MonoBehaviour {

	public AudioClip sirenSfx;
	
	void Start(){
		playSfx(sirenSfx);
		Destroy(gameObject,7.5f);
		}

	void Update () {
		GetComponent<Renderer>().material.color=new Color(
			GetComponent<Renderer>().material.color.r,
			GetComponent<Renderer>().material.color.g,
			GetComponent<Renderer>().material.color.b,
		Mathf.PingPong(Time.time/1.3f,0.8f/2.0f));
	}

	void playSfx(AudioClip _sfx){
		GetComponent<AudioSource>().PlayOneShot(_sfx);
				}
}
