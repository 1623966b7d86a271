/*
 * Highlights the object named "Cube" that the user taps. On each simple tap it restores the
 * previous cube's blue color before painting the new one red, so one cube is red at a time.
 */
using UnityEngine;

using HedgehogTeam.EasyTouch;

public class CubeSelect : MonoBehaviour {
	
	private GameObject cube;
	
	void OnEnable(){
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}
	
	void OnDestroy(){
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}
	
	// Use this for initialization
	void Start () {
		cube = null;
	}
	
	private void On_SimpleTap(Gesture gesture){
		if (gesture.pickedObject != null && gesture.pickedObject.name =="Cube"){
			ResteColor();
			cube = gesture.pickedObject;
			cube.GetComponent<Renderer>().material.color = Color.red;
		}
	}
	
	private void ResteColor(){
		if (cube!=null){
			cube.GetComponent<Renderer>().material.color = new Color(60f/255f, 143f/255f, 201f/255f);
		}
	}
	
	
}
