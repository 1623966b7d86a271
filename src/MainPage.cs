/*
 * Drives the main lobby page. It keeps a localized tickets label in step with Client.Tickets,
 * redraws the avatar and XP slider whenever the client reports a player change, and starts a quick
 * game on Play. On each enable it hides the game panel and waiting dialog, shows competition
 * rewards, and may show the turbostart screen. That screen depends on the "ShowTirbostartOnStart"
 * preference, which PageHandler writes when it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Net.Protocol;
using AssetsCore;
using UniRx;
using BuildSystem;

public class MainPage : MonoBehaviour
{
	public enum TopType
	{
		Friends,
		Common,
	}

	public Button VipButton;
	
	public PlayerAvatar Avatar;

	public Slider PlayerProgress;
	
	public Text Version;

	[SerializeField]
	private Text _versionLabel;
	private TopType _topType;
	public Color ActiveColor = Color.white;
	public Color PassiveColor = new Color32(129, 137, 156, 255);
	public Text _playerTickets;

	private IDisposable _vipDisposable;
	private IDisposable _currentTicketsDisposable;
  
	public void ConfirmEmail()
	{
		InfoDialog.Show("Mobile.NewEmailConfirm", InfoDialog.EIcon.USEFUL, Localization.Get("Mobile.Understand"));
	}

	public void LoadCompetitions()
	{
		CompetitionsFactory.Instance.Load(ECompetitionType.DAILY);
		CompetitionsFactory.Instance.Load(ECompetitionType.WEEKLY);
		CompetitionsFactory.Instance.Load(ECompetitionType.MONTHLY);
	}

	void Awake()
	{
		Localization.OnChanged += OnLocalizationChanged;
		this._playerTickets.text = Localization.Get("Mobile.Tickets")+ " : " + Client.Tickets.Value;
	}

	void Start()
	{
		// The subscription rewrites the label on every ticket change, while Awake and
		// OnLocalizationChanged rewrite it from the current value; OnDestroy disposes the handle.
		_currentTicketsDisposable = Client.Tickets.SubscribeToText(this._playerTickets, x => LocalizationUtil.Tr("Mobile.Tickets")+ " : " + x);		
	
		Client.GetOwner();
		Client.OnPlayerChanged += UpdatePlayer;
	}
	
	void OnDestroy()
	{
		Localization.OnChanged -= OnLocalizationChanged;
		if(this._currentTicketsDisposable != null)
		{
			this._currentTicketsDisposable.Dispose();
		}
		Client.OnPlayerChanged -= UpdatePlayer;
		if(this._vipDisposable != null)
		{
			this._vipDisposable.Dispose();
		}
	}

	void Activate(Button button) 
	{
		button.GetComponentInChildren<Text>().color = ActiveColor;
	}

	void Deactivate(Button button) 
	{
		button.GetComponentInChildren<Text>().color = PassiveColor;
	}

	void OnLocalizationChanged()
	{
		this._playerTickets.text = Localization.Get("Mobile.Tickets")+ " : " + Client.Tickets.Value;
	}

	void UpdatePlayer()
	{
		// Unity's overloaded bool is false for a destroyed component, so a player change that
		// arrives after destruction does nothing.
		if (!this)
		{
			return;
		}

		Avatar.Set(Client.Player);
		var profile = Client.Player.GameProfile;
		// The bar never shows less than FromXP: with FromXP 100, CurrentXP 150 and ToXP 200 it
		// shows 0.75.
		PlayerProgress.value = Mathf.Max(profile.FromXP, profile.CurrentXP) / (float)profile.ToXP;
	}
	
	public void BuyMoney()
	{
		MessageSystemHelper.Send(gameObject, "BuyMoneyDialog");
	}

	public void Play()
	{
		GUILogic.isQuickGame = true;

		if (Client.TableInfos == null)
		{
			InfoDialog.Show("Mobile.MainPage.TableNotFound", InfoDialog.EIcon.WARNING);
			return;
		}

		// The failure handler is registered before the request is sent, so a failed quick game
		// hides the waiting dialog and shows the table-not-found message.
		Client.CheckFailResult(SystemConstants.REQUEST_QUICK_GAME, n => {
			WaitingForServerDialog.Hide();
			InfoDialog.Show("Mobile.MainPage.TableNotFound", InfoDialog.EIcon.INFO);
		});

		WaitingForServerDialog.Show();
		Client.Send(new QuickGame());
	}

	private void OnEnable()
	{
		GameButtonsHandler.Instance.DisplayPanel(false);
		CompetitionReward.Show();
		WaitingForServerDialog.Hide();
		
		// Here the flag is only ever set to true; nothing in this method clears it.
		if(PlayerPrefs.HasKey("ShowTirbostartOnStart") 
			&& PlayerPrefs.GetInt("ShowTirbostartOnStart") == 1) 
			TurbostartHandler.canShowInCurrentSession = true;
    
		if(TurbostartHandler.canShowInCurrentSession) 
			TurbostartHandler.ShowFromMain();

		Version.text = "ver. " + BuildConfigUtil.Config.VersionCode;
	}
}
