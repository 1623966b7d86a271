/*
 * Each frame sets this object's yaw to AngleOffset minus the camera's yaw times Multiplier, and
 * leaves pitch and roll at zero.
 */
using UnityEngine;

public class WardrobeCharRotator : MonoBehaviour
{
    public Transform CameraTranform;
    public float AngleOffset = 90f;
    public float Multiplier = 1f;

    void Update()
    {
        transform.rotation = Quaternion.Euler(0f, AngleOffset - ((CameraTranform.rotation.eulerAngles.y) * Multiplier), 0f);
    }
}
