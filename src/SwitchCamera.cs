/*
 * Cycles through Cameras, enabling one and disabling the rest on each Switch.
 */
using UnityEngine;

public class SwitchCamera : MonoBehaviour
{
    public Camera[] Cameras;

    /// <summary>
    /// Starts at 1; with three cameras, successive calls enable 1, 2, 0, then 1 again.
    /// </summary>
    private int _currentIndex = 1;

    public void Switch()
    {
        for (int i = 0; i < Cameras.Length; i++)
        {
            Cameras[i].enabled = false;
        }

        Cameras[_currentIndex].enabled = true;

        _currentIndex++;

        if (_currentIndex > Cameras.Length - 1)
        {
            _currentIndex = 0;
        }
    }
}
