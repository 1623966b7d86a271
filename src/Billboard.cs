/*
 * Each frame, turns the object to match the orientation of the main camera, which is cached when
 * the object is enabled.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{

    private Camera m_Camera;

    void OnEnable()
    {
        m_Camera = Camera.main;
    }

    void Update()
    {
        transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward, m_Camera.transform.rotation * Vector3.up);
    }
}
