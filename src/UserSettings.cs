/*
 * Settings asset of build flags, with a build time stored as text.
 */
using System;
using UnityEngine;

using BuildSystem;

[Serializable]
public class UserSettings : ScriptableObject
{
    public bool DevelopmentBuild;
    public int CurrentConfigIndex = -1;

    public bool SwitchPlatform = true;
    public bool Build = true;
    public bool RunAfterBuild = true;
    public bool AddTimeToPath = true;

    [SerializeField]
    protected string _buildTime;

    public DateTime BuildDateTime{
        get{ 
            // The stored text is one hour behind the value set, and reading adds the hour back:
            // setting 14:30 stores 13:30 and returns 14:30.
            return DateTime.ParseExact (_buildTime, "dd-MM-yyyy HH:mm:ss", null).AddHours (1);
        }
        set{ 
            this._buildTime = value.AddHours (-1).ToString ("dd-MM-yyyy HH:mm:ss");
        }
    }
}
