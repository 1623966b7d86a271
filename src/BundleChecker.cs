/*
 * Raises OnCheckPassed only when AssetManager reports the bundle list empty; otherwise that check
 * shows the download window.
 */
using UnityEngine;
using UnityEngine.Events;

public class BundleChecker : MonoBehaviour
{
    public UnityEvent OnCheckPassed = new UnityEvent();

    public void Check()
    {
        if (AssetManager.IsAllBundleDownloaded())
        {
            OnCheckPassed.Invoke();
        }

    }
}
