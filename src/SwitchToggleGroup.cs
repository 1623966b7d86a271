/*
 * Stops a group of toggles from ending with every one off: when any member broadcasts
 * "<groupName>SwitchToggleOff" and every listed toggle is off, all of them are switched back on.
 */
using System.Collections.Generic;
using UnityEngine;


public class SwitchToggleGroup : MonoBehaviour {
    [SerializeField] private List<SwitchToggle> _toggles;
    [SerializeField] private string _groupName;

    public string groupName { get { return _groupName; } }

    #region Monobehaviour functions

    // Use this for initialization
    void Start () {
	    AssetsCore.MessageSystem.OnMessage += OnMessage;
    }

    void OnDestroy () {
        AssetsCore.MessageSystem.OnMessage -= OnMessage;
    }

    #endregion

    #region Class implementation

    void OnMessage(string msg) {
        if (msg != _groupName + "SwitchToggleOff")
            return;
        var countOfDisableToggles = 0;
        foreach(var toggle in _toggles) {
            if (!toggle.isEnable)
                countOfDisableToggles++;
        }
        // Example: with three toggles, switching the last one off makes the count 3 of 3, so all
        // three are turned on again through SetOn.
        if (countOfDisableToggles == _toggles.Count) {
            foreach (var toggle in _toggles)
                toggle.SetOn ();
        }
    }


    #endregion
}
