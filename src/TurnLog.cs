/*
 * Turns a chat/log box that belongs to the scene's GUILogic on and off, and shows its state
 * through the button's colours and label. The button is hidden when no GUILogic or log box exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnLog : MonoBehaviour
{

    [SerializeField] private Button _logButton;
    [SerializeField] private Text _logText;
    [SerializeField] private Image _logImage;
    
    private GameObject _logBox;

    private bool canTurn;

    public void Disconnect()
    {
        Client.Disconnect();
    }

    /// <summary>
    /// canTurn is set only once OnEnable has found a log box, so clicks before that do nothing.
    /// </summary>
    public void Click()
    {
        if(!canTurn)
            return;

        _logBox.SetActive(!_logBox.activeSelf);
        if (_logBox.activeSelf)
        {
            _logImage.color = new Color32(231, 39, 39, 255);
            _logText.color = new Color32(231, 39, 39, 255);
            _logText.text = "Чат/лог: вкл";
        }
        else
        {
            _logImage.color = new Color32(207, 130, 130, 255);
            _logText.color = new Color32(207, 130, 130, 255);
            _logText.text = "Чат/лог: выкл";
        }
    }
    
	/// <summary>
	/// Resets to the off look and a non-interactive button before the search. The on look is
	/// applied only when the found box is already active.
	/// </summary>
	void OnEnable ()
    {
        _logButton.interactable = false;
        _logImage.color = new Color32(207, 130, 130, 255);
        _logText.color = new Color32(207, 130, 130, 255);
        _logText.text = "Чат/лог: выкл";
        var gui = FindObjectOfType<GUILogic>();
	    if (gui == null)
	    {
	        _logButton.gameObject.SetActive(false);
	        return;
	    }

        _logBox = gui.LogBox;
	    if (_logBox == null)
	    {
	        _logButton.gameObject.SetActive(false);
	        return;
        }

	    _logButton.gameObject.SetActive(true);
        canTurn = true;
        _logButton.interactable = true;

	    if (_logBox.activeSelf)
	    {
	        _logImage.color = new Color32(231, 39, 39, 255);
	        _logText.color = new Color32(231, 39, 39, 255);
	        _logText.text = "Чат/лог: вкл";
        }
    }
}
