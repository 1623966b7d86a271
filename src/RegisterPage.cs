/*
 * Validates a registration form and submits it through Client.Register, showing localized errors
 * in one Text. Checks run in order: empty email, empty password, then mismatched confirmation, and
 * the first failure stops the submit. A successful register shows a dialog whose button logs in
 * with the same credentials. "LoginPage" messages from MessageSystem also appear here as errors.
 */
using UnityEngine;
using UnityEngine.UI;
using AssetsCore;

public class RegisterPage : MonoBehaviour
{
    public InputField Email;
    public InputField Password;
    public InputField Password2;
    public Text ErrorMessage;

    public void Next()
    {
        ErrorMessage.gameObject.SetActive(false);
        if (string.IsNullOrEmpty(Email.text))
        {
            SetError(LocalizationUtil.Tr("Mobile.RegisterPage.EmailEmpty"));
            return;
        }
        if (string.IsNullOrEmpty(Password.text))
        {
            SetError(LocalizationUtil.Tr("Mobile.RegisterPage.PasswordEmpty"));
            return;
        }
        if (Password.text != Password2.text)
        {
            SetError(LocalizationUtil.Tr("Mobile.RegisterPage.PasswordEqual"));
            return;
        }
        // The callback receives an error string; null or empty means success, and anything else
        // shows a generic failure text instead of the returned string.
        Client.Register(Email.text, Password.text, (n) => {
            if (string.IsNullOrEmpty(n))
            {
                InfoDialog.Show("Mobile.NewEmailConfirm", InfoDialog.EIcon.USEFUL, Localization.Get("Mobile.Understand"), () =>
                {
                    Client.Login(Email.text, Password.text);
                });
            }
            else
            {
                SetError(LocalizationUtil.Tr("Mobile.RegisterPage.Bad"));
            }
        });
    }

    public void UserRule()
    {
        // Any language id other than RUS opens the English page.
        var local = (Localization.CurrentId == "RUS") ? "ru" : "en";
        Application.OpenURL("https://www.pokerroom.example/" + local + "/privacy-policy/");
    }

    private void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so the page receives messages even while
        // it is inactive.
        MessageSystem.OnMessage += OnMessage;

        Password.asteriskChar = '●';
        Password2.asteriskChar = '●';
    }

    private void OnDestroy()
    {
        MessageSystem.OnMessage -= OnMessage;

    }

    private void OnEnable()
    {
        ErrorMessage.gameObject.SetActive(false);
    }

    private void OnMessage(string msg)
    {
        if (msg != "LoginPage")
        {
            return;
        }

        if (MessageSystem.Data is string)
        {
            SetError(LocalizationUtil.Tr((string)MessageSystem.Data));
        }
    }

    private void SetError(string error)
    {
        ErrorMessage.gameObject.SetActive(true);
        ErrorMessage.text = error;

    }

}
