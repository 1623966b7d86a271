/*
 * On each touch start that hits no object, spawns touchGameObject at the touch's world point and
 * passes the finger index to its FingerTouch component.
 */
using UnityEngine;

using HedgehogTeam.EasyTouch;

public class MutliFingersScreenTouch : MonoBehaviour {
	
	public GameObject touchGameObject;
	
	void OnEnable(){
		EasyTouch.On_TouchStart += On_TouchStart;
	}
	
	void OnDestroy(){
		EasyTouch.On_TouchStart -= On_TouchStart;
	}
	
	private void On_TouchStart(Gesture gesture){
		if (gesture.pickedObject==null){
			Vector3 v = gesture.GetTouchToWorldPoint(5);
			GameObject go = Instantiate( touchGameObject, v, Quaternion.identity);
			go.GetComponent<FingerTouch>().InitTouch(gesture.fingerIndex);
		}
	}
}
