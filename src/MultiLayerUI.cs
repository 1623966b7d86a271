/*
 * Toggle handlers for EasyTouch settings. Two pass a flag straight through, and Layer1 to Layer3
 * set or clear bits 8, 9 and 10 of the 3D pickable layer mask.
 */
using UnityEngine;

using HedgehogTeam.EasyTouch;

public class MultiLayerUI : MonoBehaviour {


    public void SetAutoSelect( bool value){
		EasyTouch.SetEnableAutoSelect(value);
	}
	
	public void SetAutoUpdate( bool value){
		EasyTouch.SetAutoUpdatePickedObject(value);
	}
	
	public void Layer1( bool value){
		
		LayerMask t = EasyTouch.Get3DPickableLayer();
		if (value){
			t |=  (1 << 8);
		}
		else{
			// Inverting, OR-ing in the bit, then inverting back clears only that bit: a mask with
			// layers 8 and 9 becomes just layer 9.
			t = ~t;
			t = ~ (t | (1 << 8));
		}
		EasyTouch.Set3DPickableLayer(t);
	}
	
	public void Layer2( bool value){
		LayerMask t = EasyTouch.Get3DPickableLayer();
		if (value){
			t |=  (1 << 9);
		}
		else{
			t = ~t;
			t = ~ (t | (1 << 9));
		}
		EasyTouch.Set3DPickableLayer(t);
	}
	
	public void Layer3( bool value){
		LayerMask t = EasyTouch.Get3DPickableLayer();
		if (value){
			t |= (1 << 10);
		}
		else{
			t = ~t;
			t = ~ (t | (1 << 10));
		}
		EasyTouch.Set3DPickableLayer(t);
	}
}
