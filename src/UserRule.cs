/*
 * Opens the privacy policy page in Russian when Localization.CurrentId is RUS, otherwise in
 * English.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserRule : MonoBehaviour
{
    public void GetUserRule()
    {
        string lang = (Localization.CurrentId == "RUS") ? "ru" : "en";
        Application.OpenURL("https://www.policy.example/" + lang + "/privacy-policy/");
    }
}
