/*
 * Hides geometry while the main camera is within Min units of Target and shows it again when the
 * camera moves away, checked every FixedUpdate. Without TransformMode it toggles the renderers of
 * the attached Character; with it, Hide's object or this object's renderers.
 */
using UnityEngine;

public class CameraFader : MonoBehaviour {

	public Transform Target;
	public bool TransformMode;
	public GameObject Hide;
	public float Min = 3;
	private bool visible = true;
	
	private float _alp = 1;

	private Character _char;

	private Transform _transToHide;

	private void FixedUpdate () {
	    if (Target == null) return;
		if(Camera.main == null) return;
		// The first call only caches the Character and skips that step's distance check.
		if(!TransformMode && _char == null){_char = GetComponent<Character>(); return;}
	    if (Hide == null)
	    {
	        _transToHide = transform;
	    }
	    else
	    {
	        _transToHide = Hide.transform;
	    }
		float dist = Vector3.Distance(Camera.main.transform.position, Target.position);

		if(!TransformMode && _char != null)
		{
			foreach(Renderer r in _char.Renderers)
			{
				// At exactly Min the renderers stay hidden.
				if(dist <= Min) r.enabled = false;
				else r.enabled = true;
			}
		}
		else
		{
			// Hides Hide if it is set; this object itself is hidden by its renderers, since
			// deactivating it would stop its own FixedUpdate.
			if(_transToHide == transform)
			{
				foreach(Renderer r in GetComponentsInChildren<Renderer>()) r.enabled = dist > Min;
			}
			else if(dist <= Min) _transToHide.gameObject.SetActive(false);
			else _transToHide.gameObject.SetActive(true);
		}
	}
}
