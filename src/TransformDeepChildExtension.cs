using UnityEngine;

public static class TransformDeepChildExtension
{
    /// <summary>
    /// Depth-first search of the whole hierarchy below parent by exact name; null when absent.
    /// </summary>
    public static Transform FindDeepChild(this Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
                return child;
            var result = child.FindDeepChild(name);
            if (result != null)
                return result;
        }
        return null;
    }
}
