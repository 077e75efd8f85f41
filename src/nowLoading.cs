/*
 * Hides the object's renderer at Awake, then fades it in once the shared canFade flag is set.
 */
using UnityEngine;

public class nowLoading : MonoBehaviour {

	public static bool canFade;

	void Awake(){
		canFade=false;
		setAlpha(0);
	}

	void Update(){
		if(canFade){
			// Two per second, so a fade starting from 0 becomes opaque after half a second and is
			// then held at 1.
			float alpha=GetComponent<Renderer>().material.color.a+Time.deltaTime*2;
			if(alpha>1){alpha=1;}
			setAlpha(alpha);
		}
	}

	void setAlpha(float _alpha){
		Color color=GetComponent<Renderer>().material.color;
		GetComponent<Renderer>().material.color=new Color(color.r,color.g,color.b,_alpha);
	}
}
