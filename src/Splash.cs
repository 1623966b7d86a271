/*
 * Runs the loading screen: it sets the frame rate, mirrors GameFactory progress on a slider, keeps
 * the screen awake, and chooses a login path in Load.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class Splash : MonoBehaviour
{
    public Slider Progress;

    private float _beginValue;

    [SerializeField]
    private int _targetFPS;

    private void Awake()
    {
        Application.targetFrameRate = _targetFPS;

        _beginValue = Progress.value;
        // The handler is removed in OnDestroy so GameFactory.OnProgress stops calling into this
        // object.
        GameFactory.OnProgress += OnProgress;

        GameFactory.Check(Load);
        SetSleepingMode();
        Application.runInBackground = true;
    }

    private void OnDestroy()
    {
        GameFactory.OnProgress -= OnProgress;
    }

    private void OnProgress(float value)
    {
        // Progress is offset by the slider's starting value.
        Progress.value = value + _beginValue;
    }

    private void Load()
    {
        Progress.value = 1;
        if (Client.Status.Value == Client.ClientStatus.CanLogin)
        {
            MessageSystemHelper.Send(gameObject, "LoginPage");
        }
        else if(!PlayerPrefs.HasKey("Client.LoginType") && !PlayerPrefs.HasKey("Client.Guest"))
        {
            Client.Wardrobe = null;
            if (!UpgradePage.canLogin)
            {
                Client.GuestLogin();
            }
        }
        else if (UpgradePage.canLogin)
        {
            MessageSystemHelper.Send(gameObject, "LoginPage");
        }
        else
        {
            Client.Instance.Login();
        }
    }

    private void SetSleepingMode()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
