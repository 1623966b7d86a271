/*
 * Adds helpers that destroy or deactivate all children of a Transform, and a cast to
 * RectTransform.
 */
using UnityEngine;

public static class TransformExtension
{
    /// <summary>
    /// Destroys every child object.
    /// </summary>
    public static void DestroyChilds(this Transform transform)
    {
        foreach (Transform child in transform)
        {
            // Unity defers Object.Destroy to the end of the frame, so the children still exist
            // during this loop and right after it.
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Deactivates every child object.
    /// </summary>
    public static void OffChilds(this Transform transform)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    public static RectTransform rectTransform(this Transform transform)
    {
        return (RectTransform)transform;
    }
}
