// Stand-in for FingerTouch, the EasyTouch examples' marker of a touching finger: it lives until that finger is lifted.
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class FingerTouch : MonoBehaviour
{
    private int _fingerId = -1;

    public void InitTouch(int ind)
    {
        _fingerId = ind;
        EasyTouch.On_TouchUp += OnTouchUp;
    }

    private void OnTouchUp(Gesture gesture)
    {
        if (gesture.fingerIndex == _fingerId)
            Destroy(gameObject);
    }

    private void OnDestroy()
    {
        EasyTouch.On_TouchUp -= OnTouchUp;
    }
}
