using UnityEngine;

/// <summary>
/// Debug menu: Exit logs out, so the next login goes to the server chosen in SrvHandler; Close hides the
/// menu.
/// </summary>
public class MenuController : MonoBehaviour
{
    public void Exit()
    {
        Client.Logout(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
