/*
 * Switches a settings screen between four tabs: sound, graphics, language and advanced. BtnPress
 * hides every panel and arrow and grays every tab icon and label, then lights only the named tab.
 * On each press the sound icon's sprite follows the music mute state. Awake and OnEnable both open
 * the sound tab, and OnDisable hides the panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsHandler : MonoBehaviour {

    [SerializeField]
    private GameObject _soundPanel;
    [SerializeField]
    private GameObject _graphicPanel;
    [SerializeField]
    private GameObject _languagePanel;
    [SerializeField]
    private GameObject _advanceSettings;

    [SerializeField]
    private GameObject _soundArrow;
    [SerializeField]
    private GameObject _graphicArrow;
    [SerializeField]
    private GameObject _languageArrow;
    [SerializeField]
    private GameObject _advanceArrow;

    [SerializeField]
    private Image _soundImage;
    [SerializeField]
    private Sprite _mutedSprite;
    [SerializeField]
    private Sprite _normalSprite;
    [SerializeField]
    private Text _soundText;

    [SerializeField]
    private Image _graphicImage;
    [SerializeField]
    private Text _graphicText;

    [SerializeField]
    private Image _languageImage;
    [SerializeField]
    private Text _languageText;

    [SerializeField]
    private Image _asImage;
    [SerializeField]
    private Text _asText;



    #region PUBLIC
    public static string languageText = string.Empty;
    public void BtnPress(string name)
    {
        // Tint for inactive tabs; the selected tab is set to white after this reset.
        var gray = new Color32(130, 137, 158, 255);
       

        _soundPanel.SetActive(false);
        _graphicPanel.SetActive(false);
        _languagePanel.SetActive(false);
        _advanceSettings.SetActive(false);

        _soundArrow.SetActive(false);
        _graphicArrow.SetActive(false);
        _languageArrow.SetActive(false);
        _advanceArrow.SetActive(false);

        _soundImage.color = gray;
        _graphicImage.color = gray;
        _languageImage.color = gray;
        _asImage.color = gray;

        _soundText.color = gray;
        _graphicText.color = gray;
        _languageText.color = gray;
        _asText.color = gray;


        // Read on every press, so the icon shows the mute state as of the latest tab switch, not
        // live changes.
        if (AudioManager.instance.isMusicMute)
        {
            _soundImage.sprite = _mutedSprite;
        }
        else
        {
            _soundImage.sprite = _normalSprite;
        }


        // Names other than Sound, Graphic, Lang and AS leave every tab grayed and every panel
        // hidden.
        switch (name)
        {
            case "Sound":
                    _soundPanel.SetActive(true);
                    _soundImage.color = Color.white;
                    _soundText.color = Color.white;
                    _soundArrow.SetActive(true);
                break;

            case "Graphic":
                    _graphicPanel.SetActive(true);
                    _graphicImage.color = Color.white;
                    _graphicText.color = Color.white;
                    _graphicArrow.SetActive(true);
                break;


            case "Lang":
                    _languagePanel.SetActive(true);
                    _languageImage.color = Color.white;
                    _languageText.color = Color.white;
                    _languageArrow.SetActive(true);
                break;


            case "AS":
                    _advanceSettings.SetActive(true);
                    _asImage.color = Color.white;
                    _asText.color = Color.white;
                    _advanceArrow.SetActive(true);   
                break;
          

              
        }
    }

    #endregion

    #region UNITY

    void Awake()
    {
        // On the first activation Awake and OnEnable both run, so the sound tab is selected twice
        // with the same result.
        BtnPress("Sound");
    }

    void OnEnable()
    {
        BtnPress("Sound");
    }

    void OnDisable()
    {
        // Arrows and colors are left as they are; the next OnEnable resets them through BtnPress.
        _soundPanel.SetActive(false);
        _graphicPanel.SetActive(false);
        _languagePanel.SetActive(false);
        _advanceSettings.SetActive(false);
    }

    #endregion
}
