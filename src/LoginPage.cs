/*
 * The login form. Email login is checked locally, while social and guest logins forward straight
 * to Client. "LoginPage" and "LoginPageClose" messages that carry a string show it as a translated
 * error. "LPClose" only shows the wait dialog.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using AssetsCore;
using UnityEngine.UI;

public class LoginPage : MonoBehaviour
{
    public InputField Email;
    public InputField Password;
    public Text ErrorMessage;
    public Button BackButton;

    private bool _register;
    
    private void Awake()
    {
        MessageSystem.OnMessage += OnMessage;
        // Masks the password with a filled circle.
        Password.asteriskChar = '\u25CF';
    }

    private void OnDestroy()
    {
        MessageSystem.OnMessage -= OnMessage;
    }

    private void OnEnable()
    {
        ErrorMessage.gameObject.SetActive(false);
        // canBack is used once: it is read and then cleared, so the back button appears only for
        // the opening that set it.
        BackButton.gameObject.SetActive(CreateCharacterDialog.canBack);
        CreateCharacterDialog.canBack = false;

        // Prefills the form only when UpgradePage provides both the email and the password.
        if (!string.IsNullOrEmpty(UpgradePage.email) && !string.IsNullOrEmpty(UpgradePage.pass))
        {
            Email.text = UpgradePage.email;
            Password.text = UpgradePage.pass;
        }
    }

    private void OnMessage(string msg)
    {
        if (msg != "LoginPage" 
            && msg != "LoginPageClose"
            && msg != "LPClose")
            return;

        if (msg == "LPClose")
        {
            Close();
            return;
        }

        // A message without string data shows no error.
        var data = MessageSystem.Data as string;
        if (data != null)
        {
            ShowError(data);
        }
    }

    public void Restore()
    {
        // An empty email makes Restore do nothing.
        if (string.IsNullOrEmpty(Email.text))
            return;

        Client.ResetPassword(Email.text);
        InfoDialog.Show("Mobile.Info.Restore", InfoDialog.EIcon.INFO);
    }

    public void Enter()
    {
        // The password is checked only after the email is non-empty, so at most one error is
        // shown.
        if (string.IsNullOrEmpty(Email.text))
        {
            ShowError("Mobile.LoginPage.EmailEmpty");
            return;
        }

        if (string.IsNullOrEmpty(Password.text))
        {
            ShowError("Mobile.LoginPage.PasswordEmpty");
            return;
        }

        Client.Login(Email.text, Password.text);
    }

    public void FB()
    {
        Client.FBLogin();
    }

    public void OK()
    {
        Debug.Log("OKLogin");

        Client.OKLogin();
    }

    public void VK()
    {
        Client.VKLogin();
    }

    public void Guest()
    {
        Client.GuestLogin(null);
    }

    public void Hide()
    {
        // This only broadcasts "LoginPageClose". OnMessage here shows an error for it only when
        // string data is attached.
        MessageSystem.Send("LoginPageClose");
    }

    public void Close()
    {
        // Close does not hide the page; it only shows the wait dialog.
        WaitingForServerDialog.Show();
    }

    private void ShowError(string error)
    {
        ErrorMessage.gameObject.SetActive(true);
        ErrorMessage.text = LocalizationUtil.Tr(error);
    }
}
