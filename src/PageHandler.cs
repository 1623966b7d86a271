/*
 * Switches between four settings tabs. BtnPress hides every panel, greys each tab's image and text
 * and hides its arrow, then lights up the one tab named by its string. Awake shows the server
 * button and exit object only in development builds and opens the Settings tab. OnDestroy turns a
 * TurboStartCount of 1 into the "ShowTirbostartOnStart" preference, which MainPage reads when it
 * is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageHandler : MonoBehaviour
{
	[SerializeField]
	private GameObject _settingsPanel;

	[SerializeField]
	private GameObject _rulesPanel;

	[SerializeField]
	private GameObject _combinationPanel;

	[SerializeField]
	private GameObject _serversPanel;
	
	[SerializeField]
	private GameObject _exit;

	[SerializeField]
	private Image _settingsImage;

	[SerializeField]
	private Text _settingsText;

	[SerializeField]
	private GameObject _settingsArrow;

	[SerializeField]
	private Image _rulesImage;

	[SerializeField]
	private Text _rulesText;

	[SerializeField]
	private GameObject _ruleArrow;

	[SerializeField]
	private Image _combinationImage;

	[SerializeField]
	private Text _combinationText;

	[SerializeField]
	private GameObject _combinationArrow;

	[SerializeField]
	private	Image _serversImage;

	[SerializeField]
	private Text _serversText;

	[SerializeField]
	private GameObject _serversArrow;
	
	[SerializeField]
	private Button _srvButton;
	
	public void ClearPlayerPrefs()
	{
		// Removes every saved preference, including the turbostart keys read here and in MainPage.
		PlayerPrefs.DeleteAll();
	}

	public void BtnPress(string name)
	{
		Color32 unhighlite = new Color32(130, 137, 158, 255);

		_settingsPanel.SetActive(false);
		_rulesPanel.SetActive(false);
		_combinationPanel.SetActive(false);
		_serversPanel.SetActive(false);
		
		

		_settingsImage.color = unhighlite;
		_rulesImage.color = unhighlite;
		_combinationImage.color = unhighlite;
		_serversImage.color = unhighlite;

		_settingsText.color = unhighlite;
		_rulesText.color = unhighlite;
		_combinationText.color = unhighlite;
		_serversText.color = unhighlite;

		_settingsArrow.SetActive(false);
		_ruleArrow.SetActive(false);
		_combinationArrow.SetActive(false);
		_serversArrow.SetActive(false);
		
		// The accepted names are "Settings", "Rules", "Comb" and "Servers"; any other string
		// leaves all four tabs hidden and grey.
		switch (name)
		{
		case "Settings":
			_settingsPanel.SetActive(true);
			_settingsImage.color = Color.white;
			_settingsText.color = Color.white;
			_settingsArrow.SetActive(true);
			break;
		case "Rules":
			_rulesPanel.SetActive(true);
			_rulesImage.color = Color.white;
			_rulesText.color = Color.white;
			_ruleArrow.SetActive(true);
			break;
		case "Comb":
			_combinationPanel.SetActive(true);
			_combinationImage.color = Color.white;
			_combinationText.color = Color.white;
			_combinationArrow.SetActive(true);
			break;
		case "Servers":
			_serversPanel.SetActive(true);
			_serversImage.color = Color.white;
			_serversText.color = Color.white;
			_serversArrow.SetActive(true);
			break;
		}
	}

	void Awake()
	{
		_srvButton.gameObject.SetActive(BuildSystem.BuildConfigUtil.DevelopmentBuild);
		_exit.SetActive(BuildSystem.BuildConfigUtil.DevelopmentBuild);

		// Opening Settings here means the window starts with one tab active rather than all of
		// them hidden.
		BtnPress("Settings");
	}
	void OnDestroy()
	{
		// GetInt returns 0 for a missing key, and only a count of exactly 1 sets the flag.
		if (PlayerPrefs.HasKey("TurboStartCount") && PlayerPrefs.GetInt("TurboStartCount") == 1)
		{
			PlayerPrefs.SetInt("ShowTirbostartOnStart", 1);
		}
	}
}
