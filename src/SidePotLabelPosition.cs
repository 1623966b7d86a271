/*
 * Moves the label onto a target transform's world position and calls Update at once, including on
 * each enable.
 */
using UnityEngine;

public class SidePotLabelPosition : WorldPositonLabel
{
    [HideInInspector]
    public Transform TargetTransform;

    public void UpdatePosition()
    {
        if (TargetTransform)
        {
            WorldPosition = TargetTransform.position;
        }
        Update();
    }

    void OnEnable()
    {
        UpdatePosition();
    }
}
