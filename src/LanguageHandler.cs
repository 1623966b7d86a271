/*
 * Switches the UI between two languages. Click shows the wait dialog and asks GameFactory to
 * change the language. When GameFactory.Check reports completion, the handler highlights the
 * choice and broadcasts "SwitchLanguage". The current language is highlighted in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

using AssetsCore;

public class LanguageHandler : MonoBehaviour
{
    [SerializeField] private Text _rusText;
    [SerializeField] private Image _rusImage;
    [SerializeField] private Text _engText;
    [SerializeField] private Image _engImage;

    public void Click(string id)
    {
        WaitingForServerDialog.Show();
        GameFactory.ChangeLanguage(id);
        GameFactory.Check(() =>
        {
            LanguageHighlight(id);
            MessageSystem.Send("SwitchLanguage");
        });
    }

    private void Awake()
    {
        LanguageHighlight(Localization.CurrentId);
    }

    private void LanguageHighlight(string id)
    {
        // Both entries are greyed out first, and only an id of "RUS" or "ENG" makes one of them
        // white. Any other id leaves both grey.
        var color = new Color32(130, 137, 158, 255);

        _rusText.color = color;
        _engText.color = color;

        _rusText.fontStyle = FontStyle.Normal;
        _engText.fontStyle = FontStyle.Normal;

        _rusImage.color = color;
        _engImage.color = color;

        switch (id)
        {
            case "RUS":
                _rusText.color = Color.white;
                _rusText.fontStyle = FontStyle.Normal;
                _rusImage.color = Color.white;
                break;
            case "ENG":
                _engText.color = Color.white;
                _engText.fontStyle = FontStyle.Normal;
                _engImage.color = Color.white;
                break;
        }

        // Every highlight hides the wait dialog, including the call made from Awake.
        WaitingForServerDialog.Hide();
    }
}
