/*
 * Start copies the inspector Canvas into a static field, so the static Show and Hide can toggle it
 * without an instance reference.
 */
using UnityEngine;

public class WaitingForServerDialog : MonoBehaviour
{
    public Canvas Canvas;

    private static Canvas _canvas;

    private void Start()
    {
        _canvas = Canvas;
    }

    public static void Show()
    {
        _canvas.enabled = true;
    }

    public static void Hide()
    {
        _canvas.enabled = false;
    }
}
