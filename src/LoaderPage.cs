/*
 * A loading window. Open broadcasts the tip key as a "Loader" message and shows the page. The page
 * closes itself one second after login, or immediately through Hide.
 */
using AssetsCore;

public class LoaderPage : Window
{
    private void Start()
    {
        Client.OnLoggedIn += OnLoggedIn;
    }

    private void OnDestroy()
    {
        Client.OnLoggedIn -= OnLoggedIn;
    }

    private void OnLoggedIn()
    {
        Invoke("Close", 1f);
    }

    public static void Open(string tips)
    {
        Util.FindObjectOfType<LoaderPage>(n =>
        {
            MessageSystem.Send("Loader", tips);
            n.Show();
        });
    }

    public static void Hide()
    {
        Util.FindObjectOfType<LoaderPage>(n =>
        {
            n.Close();
        });
    }
}
