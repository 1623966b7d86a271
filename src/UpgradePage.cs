/*
 * Upgrades the current account to another login through Client.Upgrade and reacts to the result
 * code. FB, OK and VK send a command that carries only the login type. Next validates the email
 * and both password fields, stores them in the static email and pass, and sends an EMAIL command
 * whose result goes through CompleteEmail. Each command is kept in _command, so Complete can
 * choose the fallback login by its type. Error text appears in ErrorMessage from the local checks
 * and from LoginPage messages received through MessageSystem while the page exists.
 */
using Net.Protocol;
using UnityEngine;
using UnityEngine.UI;

public class UpgradePage : MonoBehaviour
{
    public static bool canLogin = false;

    public static string email;
    public static string pass;

    public InputField Email;
    public InputField Password;
    public InputField Password2;
    public Text ErrorMessage;

    private Net.Protocol.UpgradeAccount _command;

    public void FB()
    {
        _command = new Net.Protocol.UpgradeAccount() { LoginType = Net.Protocol.LoginType.FB };
        Client.Upgrade(_command, Complete);
    }

    public void OK()
    {
        _command = new Net.Protocol.UpgradeAccount() { LoginType = Net.Protocol.LoginType.OK };
        Client.Upgrade(_command, Complete);
    }

    public void VK()
    {
        _command = new Net.Protocol.UpgradeAccount() { LoginType = Net.Protocol.LoginType.VK };
        Client.Upgrade(_command, Complete);
    }

    void Complete(int code)
    {
        // canLogin is static, so other code can read whether the last upgrade attempt here
        // returned RESULT_OK. Next resets it to false before each new attempt.
        canLogin = code == SystemConstants.RESULT_OK;
        if (canLogin)
        {
            MessageSystemHelper.Send(this, "UpgradePageClose", null);
            Client.IsUpgrade = true;
            AssetsCore.MessageSystem.Send("RegCheck", null);
        }
        else if (code == SystemConstants.RESULT_EMAIL_CONFIRMATION_DISABLED || code == SystemConstants.RESULT_USER_EXISTS)
        {
            // When the server reports that the user exists or that email confirmation is disabled,
            // the page logs in with the same method instead, reusing the email and password from
            // _command for EMAIL.
            switch (_command.LoginType)
            {
                case Net.Protocol.LoginType.EMAIL: Client.Login(_command.Email, _command.Password); break;
                case Net.Protocol.LoginType.VK: Client.VKLogin(); break;
                case Net.Protocol.LoginType.OK: Client.OKLogin(); break;
                case Net.Protocol.LoginType.FB: Client.FBLogin(); break;
            }
        }
        else
        {
            SetError(LocalizationUtil.Tr("Mobile.UpgradePage.UpgradeFailed"));
        }
    }    

    void CompleteEmail(int code)
    {
        Complete(code);
        // Complete runs first, so on success the page-close and RegCheck messages go out before
        // the confirmation dialog is shown.
        if (code == SystemConstants.RESULT_OK)
        {
            InfoDialog.Show("Mobile.NewEmailConfirm", InfoDialog.EIcon.USEFUL, Localization.Get("Mobile.Understand", null), null);
        }
    }

    public void Next()
    {
        canLogin = false;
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

        // Only a mismatch is checked, and that is enough: an empty Password2 is caught here
        // because Password is already known to be non-empty.
        if (Password.text != Password2.text)
        {
            SetError(LocalizationUtil.Tr("Mobile.RegisterPage.PasswordEqual"));
            return;
        }

        email = Email.text;
        pass = Password.text;

        _command = new Net.Protocol.UpgradeAccount() {
            LoginType = Net.Protocol.LoginType.EMAIL,
            Email = Email.text,
            Password = Password.text
        };

        Client.Upgrade(_command, CompleteEmail);
    }

    public void UserRule()
    {
        string lang = (Localization.CurrentId == "RUS") ? "ru" : "en";
        Application.OpenURL("https://www.policy.example/" + lang + "/privacy-policy/");
    }

    void Awake()
    {
        AssetsCore.MessageSystem.OnMessage += OnMessage;
        Password.asteriskChar = '●';
        Password2.asteriskChar = '●';
    }

    void OnDestroy()
    {
        AssetsCore.MessageSystem.OnMessage -= OnMessage;
    }

    void OnEnable()
    {
        ErrorMessage.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        IsGuest.DoCheck();
    }

    void OnMessage(string msg)
    {
        if (msg != "LoginPage")
            return;

        if (AssetsCore.MessageSystem.Data is string)
        {
            SetError(LocalizationUtil.Tr(AssetsCore.MessageSystem.Data.ToString()));
        }
    }

    void SetError(string error)
    {
        ErrorMessage.gameObject.SetActive(true);
        ErrorMessage.text = error;
    }
}
