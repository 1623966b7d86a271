/*
 * Reports the account state through two UnityEvents. Event receives whether the user is a guest.
 * EventIsConfirmed receives true when the email is not confirmed, and fires only for signed-in
 * users whose stored login type is not VK, FB or OK. Check runs on enable and on each "RegCheck"
 * message, and an EmailConfirmation server response refreshes the confirmation state.
 * Subscriptions exist only while the component is enabled.
 */
using AssetsCore;
using Net.Protocol;
using Sfs2X.Entities.Data;
using UnityEngine;

public class IsGuest : MonoBehaviour
{
    public BoolEvent Event = new BoolEvent();
    public BoolEvent EventIsConfirmed = new BoolEvent();

    private void OnEnable()
    {
        Check();

        Client.OnExtensionResponse += OnExt;
        MessageSystem.OnMessage += OnMessage;
    }

    private void OnExt(string rtype, ISFSObject data)
    {
        if (rtype == "EmailConfirmation")
        {
            var loginType = (LoginType)PlayerPrefs.GetInt("Client.LoginType");
            // Confirmation applies only to signed-in users whose stored login type is neither VK
            // (0, also when none is stored), FB nor OK.
            if (!Client.Guest && loginType != LoginType.VK && loginType != LoginType.FB && loginType != LoginType.OK)
            {
                var r = Util.ReadFrom<EmailConfirmation>(data);
                // The event gets true for any result other than Confirmed.
                EventIsConfirmed.Invoke(r.Result != EmailConfirmationResult.Confirmed);
            }
        }
    }

    private void OnMessage(string msg)
    {
        if (msg != "RegCheck")
            return;

        Check();
    }

    public void Check()
    {
        // The guest flag is sent first and on every check, whatever the login type.
        Event.Invoke(Client.Guest);

        var loginType = (LoginType)PlayerPrefs.GetInt("Client.LoginType");
        if (!Client.Guest && loginType != LoginType.VK && loginType != LoginType.FB && loginType != LoginType.OK)
        {
            EventIsConfirmed.Invoke(!Client.IsConfirmed);
        }
    }

    public static void DoCheck()
    {
        // Acts on the first active IsGuest that Unity finds.
        FindObjectOfType<IsGuest>().Check();
    }

    private void OnDisable()
    {
        Client.OnExtensionResponse -= OnExt;
        MessageSystem.OnMessage -= OnMessage;
    }
}
