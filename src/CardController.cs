/*
 * Moves an object along a quadratic Bezier curve from start through control to end over a set
 * time, turning it toward a final rotation. When the time is up, it fires OnFinish and then
 * removes or hides the object.
 */
using UnityEngine;
using UnityEngine.Events;

public class CardController : MonoBehaviour {
    UnityEvent OnFinish = new UnityEvent();
    Vector3 _start;
    Vector3 _control;
    Vector3 _end;
    float _currentTime;
    float _actionTime;
    Quaternion _endRot;
    public bool Chips;

    void Update()
    {
        // A zero or negative duration finishes on the first Update after Set.
        if (_currentTime>=_actionTime || _actionTime<=0)
        {
            if (OnFinish != null)
            OnFinish.Invoke();
            // Spawned "card(Clone)" instances are destroyed; any other object is only deactivated
            // so it can be reused.
            if (gameObject.name == "card(Clone)") Destroy(this.gameObject);
            else gameObject.SetActive(false);
            
        }
        
        _currentTime += Time.deltaTime;
        // Held at 1 once the duration has passed (or is zero), so the card ends on its end point.
        var t = Mathf.Clamp01(_currentTime / _actionTime);
        // At t = 0.5 the position is 0.25·start + 0.5·control + 0.25·end.
        transform.position = (1 - t) * (1 - t) * _start + 2 * t * (1 - t) * _control + t * t * _end;
        // Lerps from the current rotation rather than the start one, so the turn is ahead of t
        // along the way.
        transform.rotation = Quaternion.Lerp(transform.rotation, _endRot, t);


    }

    public UnityEvent Set(Vector3 start, Vector3 end, Vector3 control, Quaternion endRot,float actiontime)
    {
        _start = start;
        _end = end;
        _control = control;
        _actionTime = actiontime;
        _currentTime = 0;
        _endRot = endRot;
        // The caller subscribes to the returned event to react when the move ends.
        return OnFinish;
    }
}
