/*
 * A singleton holds the game screen's table labels and its four action buttons. The panel is
 * hidden on Start. Hiding it through DisplayPanel removes every click listener from the four
 * buttons, so whoever shows the panel again must add its listeners again.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameButtonsHandler : Singleton<GameButtonsHandler>
{
    public Image LangImage;
    public Text TableName;
    public Text TableId;
    public Button timeoutButton;
    public Button lobbyButton;
    public Button seatButton;
    public Button upButton;

    [SerializeField] private GameObject _gamePanel;

    public void DisplayPanel(bool hasDisplay)
    {
        _gamePanel.SetActive(hasDisplay);
        if (!hasDisplay)
        {
            timeoutButton.onClick.RemoveAllListeners();
            lobbyButton.onClick.RemoveAllListeners();
            seatButton.onClick.RemoveAllListeners();
            upButton.onClick.RemoveAllListeners();
        }
    }

    void Start()
    {
        _gamePanel.SetActive(false);
    }
}
