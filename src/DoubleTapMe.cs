/*
 * Gives this object a random color whenever EasyTouch reports a double tap that picked it. The
 * handler is removed on both disable and destroy, so a disabled object stops reacting.
 */
using UnityEngine;

using HedgehogTeam.EasyTouch;

public class DoubleTapMe : MonoBehaviour {
	
	
	void OnEnable(){
		EasyTouch.On_DoubleTap+= On_DoubleTap;
	}
	
	void OnDisable(){
		UnsubscribeEvent();
	}
	
	void OnDestroy(){
		UnsubscribeEvent();	
	}
	
	void UnsubscribeEvent(){
		EasyTouch.On_DoubleTap -= On_DoubleTap;
	}
	
	private void On_DoubleTap( Gesture gesture){
		if (gesture.pickedObject == this.gameObject){
			this.gameObject.GetComponent<Renderer>().material.color = new Color( Random.Range(0f,1f),Random.Range(0f,1f), Random.Range(0f,1f));
		}
	}
}
