/*
 * Drives a player's on-screen label at a card table: it follows a world transform, keeps itself on
 * screen, shows avatar, VIP look, action icons, bet amounts, hole cards and hand ranking, and runs
 * the move countdown with its sounds. Callers set the label through ChangeLabel, ShowCards,
 * SetTimer and StopTimer, while Update applies layout, VIP look and countdown every frame. The
 * Animator is fetched lazily by whichever method first needs it, and _currentPlayer, set by
 * ShowCards, decides whether ChangeLabel's gold style shows win text.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using AssetsCore;

using UniRx;


using Net.Protocol;

using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;

public class PlayerLabel : WorldPositonLabel
{
	public UnityEngine.UI.Button Button;

	public UnityEngine.UI.Image Avatar;
	public UnityEngine.UI.Text Name;
	public UnityEngine.UI.Text EndGameStatus;
	public UnityEngine.UI.Text ShowdownStatus;
	public UnityEngine.UI.Text Level;
	public UnityEngine.UI.Text Money;

	public UnityEngine.Sprite MaleSprite;
	public UnityEngine.Sprite FemaleSprite;

	public UnityEngine.Transform TargetTransform;

	[SerializeField]
	private UnityEngine.UI.Image _timerSprite;

	[SerializeField]
	private UnityEngine.UI.Image _playerBg;
	[SerializeField]
	private UnityEngine.UI.Image _vipIcon;
	[SerializeField]
	private UnityEngine.Sprite _playerBorder;
	[SerializeField]
	private UnityEngine.Sprite _playerBorderVip;

	[SerializeField]
	private UnityEngine.Sprite _chipsSprite;
	[SerializeField]
	private UnityEngine.Color _chipsColor;
	[SerializeField]
	private UnityEngine.Color _goldColor;

	[SerializeField]
	private RectTransform _body;
	[SerializeField]
	private RectTransform _panel;
	[SerializeField]
	private float _padding;
	[SerializeField]
	private float _offset;

	[SerializeField]
	private UnityEngine.UI.Image _topArrowSprite;
	[SerializeField]
	private UnityEngine.UI.Image _bottomArrowSprite;

	[SerializeField]
	private UnityEngine.UI.Image _betSizeBg;
	[SerializeField]
	private UnityEngine.UI.Text _betSizeText;

	[SerializeField]
	private UnityEngine.UI.Image _actionIcon;
	[SerializeField]
	private UnityEngine.UI.Text _actionText;

	[SerializeField]
	private UnityEngine.UI.Image _rewardIcon;
	[SerializeField]
	private UnityEngine.UI.Text _rewardSumText;

	[SerializeField]
	private UnityEngine.UI.Image _card1;
	[SerializeField]
	private UnityEngine.UI.Image _card2;
	[SerializeField]
	private UnityEngine.UI.Text _combinationText;

	[SerializeField]
	private List<PlayerActionIconStyle> _actionIconStyles;
	[SerializeField]
	private UnityEngine.AudioSource _source;
	[SerializeField]
	private UnityEngine.AudioSource _loopedSource;

	/// <summary>
	/// Negative means no countdown; Update ignores the timer until SetTimer sets it to the move
	/// time.
	/// </summary>
	private float _timer = -1f;

	public Net.Protocol.Player Player;
	/// <summary>
	/// Static, so the last clicked player is shared by every label.
	/// </summary>
	private static Net.Protocol.Player _lastPlayer;

	/// <summary>
	/// The label's own cards; ShowCards replaces them and UpdateCombination ranks them together
	/// with other cards.
	/// </summary>
	private List<Card> _cards = new List<Card>();

	private Animator _animator;

	private float _vipTime;

	public string currentCamView;

	public bool TestMode = false;

	/// <summary>
	/// Guards the quarter-left warning so it plays once per countdown; only SetTimer re-arms it,
	/// and only for the owner.
	/// </summary>
	private bool isThreeFourthsPlayed;

	private string _lastAction;
	private float _lastBet;

	public void OnClick(PlayerControl controller)
	{
		// In the seat camera view clicks do nothing.
		if (CameraButton.currentView != null && CameraButton.currentView == "Seat")
			return;
		
		if (controller == null)
			return;
		if (controller.Player != null)
			_lastPlayer = controller.Player;

		var maxCamera = Camera.main.GetComponent<MaxCamera>();
		if (!maxCamera)
			return;
		// The previous view name is kept in currentCamView before the camera targets the clicked
		// player.
		currentCamView = maxCamera._currentView.Name;
		maxCamera.Player = controller.transform;
		maxCamera.SetView("Player");

		MessageSystem.Send("ShowPlayerInfo", controller.Player);
	}

	public void SetTimer()
	{
		// Client.CurrentRule must be non-null here; the countdown starts at the full move time,
		// e.g. 20 seconds.
		_timer = Client.CurrentRule.MoveTime;

		// Only the owner's label plays sounds and re-arms the warning flag.
		if (Player != null && PlayerUtil.IsOwner(Player))
		{
			AudioManager.instance.PlaySfx(_source, "attention");
			isThreeFourthsPlayed = false;
		}
	}

	public void StopTimer()
	{
		// Stops both the one-shot and the looping tick sound along with the countdown.
		_timer = -1f;
		_loopedSource.Stop();
		_source.Stop();
	}

	public void UpdateCombination(List<Card> cards)
	{
		// Merges the passed cards with the label's own; a null list contributes nothing.
		var cardsSum = new List<Card>();
		if (cards != null)
		{
			cardsSum.AddRange(cards);
		}
		if (_cards != null)
		{
			cardsSum.AddRange(_cards);
			// The ranking result is appended to "FriendPanel." to form a localization key.
			_combinationText.text = LocalizationUtil.Tr("FriendPanel." + RankingUtil.Ranking(cardsSum));
		}
		else
		{
			// With no own cards the text is cleared and the field hidden.
			_combinationText.text = string.Empty;
			_combinationText.enabled = false;
		}
	}

	private PlayerControl _currentPlayer;

	public void ShowCards(Sprite[] cardSprites = 
		null, List<Card> myCards = null, List<Card> otherCards = null, bool? isShowed = null,
		PlayerControl player = null)
	{
		_card1.enabled = false;
		_card2.enabled = false;
		_combinationText.enabled = false;
		_currentPlayer = player;
		// Bet size stays visible unless isShowed is true; null and false both show it.
		_betSizeBg.enabled = isShowed != true || isShowed == null;
		_betSizeText.enabled = isShowed != true || isShowed == null;

		if (cardSprites != null)
		{
			_card1.enabled = true;
			_card2.enabled = true;

			// Showdown status needs both a player and a decision; showing keeps full brightness,
			// mucking dims both cards to 0.5.
			if (player != null && isShowed != null)
			{
				ShowdownStatus.text = isShowed == true ? "Show cards" : "Muck";
				var value = isShowed == true ? 1f : 0.5f;
				_card1.color = new Color(value, value, value, 1f);
				_card2.color = new Color(value, value, value, 1f);
				ShowdownStatus.enabled = true;
				if (_animator == null)
					_animator = GetComponent<Animator>();
				// Plays on animator layer 2, leaving layers 0 and 1 to ChangeLabel's state and
				// style.
				_animator.Play("ShowEndGameStatus", 2);
				_currentPlayer.waitForGameEnd = true;
			}

			_combinationText.enabled = true;
			// Own cards must be stored before UpdateCombination, which reads _cards.
			_cards = myCards;
			UpdateCombination(otherCards);
			
			// cardSprites needs at least two entries.
			_card1.sprite = cardSprites[0];
			_card2.sprite = cardSprites[1];

			if (_animator == null)
				_animator = GetComponent<Animator>();
			// Collapses layer 0 over one second and empties the timer ring.
			_animator.CrossFade("label_collapsed", 1f, 0);
			_timerSprite.fillAmount = 0f;
		}
		else
			ShowdownStatus.enabled = false;
	}

	public void FadeCards(float fading)
	{
		// fading sets the RGB of both cards while alpha stays 1, e.g. 0.5 gives the same grey as a
		// muck.
		if (_card1 != null && _card2 != null)
		{
			_card1.color = new Color(fading, fading, fading, 1f);
			_card2.color = new Color(fading, fading, fading, 1f);
		}
	}

	public void ChangeLabel(string state = null, string style = null, string action = "", float betSize = 0f, int priority = 0)
	{
		ShowdownStatus.enabled = false;

		// Gold style swaps name and money for the end status; with neither isGeneralWin nor
		// isSideWin the previous text remains.
		if (style == "label_style_gold" && _currentPlayer != null)
		{
			EndGameStatus.gameObject.SetActive(true);
			Money.gameObject.SetActive(false);
			Name.gameObject.SetActive(false);
			if (_currentPlayer.isGeneralWin)
			{
				EndGameStatus.text = "WINS";
			}
			else if (_currentPlayer.isSideWin)
			{
				EndGameStatus.text = "SIDE POT";
			}
		}
		else
		{
			EndGameStatus.gameObject.SetActive(false);
			Money.gameObject.SetActive(true);
			Name.gameObject.SetActive(true);
		}

		_timerSprite.fillAmount = 0f;

		if (_animator == null)
			_animator = GetComponent<Animator>();
		// state crossfades layer 0 over 0.3 seconds of fixed time; style crossfades layer 1 over a
		// 0.2 normalized duration.
		if (state != null)
			_animator.CrossFadeInFixedTime(state, 0.3f, 0);
		
		if (style != null)
			_animator.CrossFade(style, 0.2f, 1);

		// Looks up the style by action name; an empty or unknown name yields null.
		var iconStyle = _actionIconStyles.Find(t => t.Name == action);
		Priority = priority;
		
		// Hides the bet widgets unless action is "last_action", and the next block shows them
		// again for any non-empty action, so they end hidden only for an empty action until a
		// style decides.
		if (action != "last_action") 
		{
			_betSizeBg.enabled = false;
			_betSizeText.enabled = false;
			_actionIcon.enabled = false;
		}

		if (action != string.Empty)
		{
			_betSizeBg.enabled = true;
			_betSizeText.enabled = true;
			_actionIcon.enabled = true;
		}
		
		// Without a style a non-zero bet goes to the reward sum text, truncated by the cast, e.g.
		// 150.7 is formatted as 150.
		if (iconStyle == null)
		{
			if (betSize != 0f)
				_rewardSumText.text = MoneyUtil.Format((long)betSize);
		}
		else
		{
			_betSizeBg.color = iconStyle.BetSizeBgColor;
			_betSizeText.text = MoneyUtil.Format((long)betSize);
			
			_actionIcon.sprite = iconStyle.Sprite;
			_actionText.text = iconStyle.Text;
			_actionText.color = iconStyle.TextColor;
			
			// The style's ShowBetSize overrides the visibility set above.
			_betSizeBg.enabled = iconStyle.ShowBetSize;
			_betSizeText.enabled = iconStyle.ShowBetSize;
			_actionIcon.enabled = true;
		}
	}

	private Canvas _canvas;

	private void Update()
	{
		// WorldPosition is refreshed from the target before base.Update runs.
		if (TargetTransform)
			WorldPosition = TargetTransform.position;
		
		base.Update();

		if (_panel != null)
		{
			if (_canvas == null)
				_canvas = GetComponentInParent<Canvas>();
			// Layout needs the canvas scale, and without a parent canvas the VIP and timer steps
			// are skipped for this frame too; the clamp below keeps x at least padding scaled
			// pixels from each side and y between 300 scaled pixels from the bottom and 180 from
			// the top.
			if (_canvas == null)
				return;

			//Set pos
			transform.position = new Vector2(
				Mathf.Clamp(transform.position.x, _padding * _canvas.scaleFactor, Screen.width - _padding * _canvas.scaleFactor),
				Mathf.Clamp(transform.position.y, 300f * _canvas.scaleFactor, Screen.height - 180f * _canvas.scaleFactor));

			//Set parameters
			_body.localPosition = new Vector2((-_padding - _offset) * 0.5f * (_body.localScale.x / 0.2f), _body.localPosition.y);
			// Width is panel width plus offset and both paddings, converted into body units; it
			// reads the panel scale before the next line updates it.
			_body.sizeDelta = new Vector2((_panel.rect.width + _offset + _padding * 2f) / _body.localScale.x * _panel.localScale.x, _body.rect.height);
			// Panel scale is body scale divided by 0.2, e.g. a body scale of 0.2 gives a panel
			// scale of 1.
			_panel.localScale = _body.localScale / 0.2f;
			_panel.localPosition = new Vector2(0f, _panel.localPosition.y);

			// Above a quarter of screen height the offset eases toward 60 up, below it toward 60
			// down; exactly at the quarter it holds.
			if (transform.position.y > Screen.height * 0.25f)
				ScreenOffset = Vector3.Lerp(ScreenOffset, Vector3.up * 60f, Time.deltaTime * 2f);
			else if (transform.position.y < Screen.height * 0.25f)
				ScreenOffset = Vector3.Lerp(ScreenOffset, Vector3.up * -60f, Time.deltaTime * 2f);

			//Set arrows
			_topArrowSprite.enabled = false;
			_bottomArrowSprite.enabled = false;

			if (TargetTransform != null)
			{
				// The top arrow shows when the label sits over 80 scaled pixels below the target's
				// screen point, the bottom arrow when over 80 above; without a target both stay
				// off.
				_topArrowSprite.enabled = transform.position.y < Camera.main.WorldToScreenPoint(TargetTransform.position).y - 80f * _canvas.scaleFactor;
				_bottomArrowSprite.enabled = transform.position.y > Camera.main.WorldToScreenPoint(TargetTransform.position).y + 80f * _canvas.scaleFactor;
			}

			//Screen clamp
			var width = _body.rect.width * _body.localScale.x * transform.localScale.x * _canvas.scaleFactor * 0.5f;
			// width is half the body's on-screen width, so left and right are its edges around the
			// body centre.
			var height = _body.rect.height * _body.localScale.y * transform.localScale.y * _canvas.scaleFactor;

			var position = (Vector2)_body.position;
			var left = position.x - width;
			var right = position.x + width;

			// Body and panel shift together by the overflow, e.g. left = -30 moves both 30 pixels
			// right.
			if (left < 0f)
			{
				_body.position = new Vector2(_body.position.x - left, _body.position.y);
				_panel.position = new Vector2(_panel.position.x - left, _panel.position.y);
			}
			else if (right > Screen.width)
			{
				_body.position = new Vector2(_body.position.x - (right - Screen.width), _body.position.y);
				_panel.position = new Vector2(_panel.position.x - (right - Screen.width), _panel.position.y);
			}
		}

		// Test mode stops before the VIP and timer steps.
		if (TestMode)
			return;

		//VIP
		if (Player != null)
		{
			if (PlayerUtil.IsOwner(Player))
			{
				// The owner's VIP state comes from Client.Vip, other players' from a positive
				// VipExpirationTime.
				SetVip(Client.Vip.Value);
			}
			else
				SetVip(Player.GameProfile.VipExpirationTime > 0);
		}

		//Timer
		if (_timer < 0f || Client.CurrentRule == null || Client.CurrentRule.MoveTime <= 0)
			return;

		// Reached only with an active timer and positive MoveTime; e.g. MoveTime 20 with 5 seconds
		// left gives a fill of 0.25.
		_timer -= Time.deltaTime;
		_timerSprite.fillAmount = _timer / Client.CurrentRule.MoveTime;

		// Only the owner hears the countdown; other labels just show the ring.
		if (!PlayerUtil.IsOwner(Player))
			return;

		// At a quarter left, e.g. 5 of 20 seconds, the warning plays once.
		if (_timerSprite.fillAmount <= 0.25f && !isThreeFourthsPlayed)
		{
			isThreeFourthsPlayed = true;
			AudioManager.instance.PlaySfx(_source, "timer");
		}

		// Once time runs out the timer is stopped, so "Time_is_out" plays only once.
		if (_timerSprite.fillAmount <= 0f)
		{
			_timer = -1f;
			AudioManager.instance.PlaySfx(_source, "Time_is_out");
			_loopedSource.Stop();
		}
		else
		{
			// While time remains, the tick loop is restarted whenever it is not playing.
			if (!_loopedSource.isPlaying) 
			{
				AudioManager.instance.PlaySfx(_loopedSource, "tic-tac");
			}
		}
	}

	private void SetVip(bool vip = false)
	{
		// The VIP flag toggles both the icon and the border sprite.
		_vipIcon.enabled = vip;

		if (vip)
			_playerBg.sprite = _playerBorderVip;
		else
			_playerBg.sprite = _playerBorder;
	}

	public void DownloadAvatar(Net.Protocol.Player player)
	{
		// The avatar URL ends with the player's user id.
		StartCoroutine(DownloadAvatarCoroutine("http://203.0.113.10:8083/avatar/" + player.UserId.Id, player));
	}

	private IEnumerator DownloadAvatarCoroutine(string url, Net.Protocol.Player player)
	{
		// The URL passes through StirngFormatUtil.URLAntiCacheRandomizer before the request.
		var www = new WWW(StirngFormatUtil.URLAntiCacheRandomizer(url));

		yield return www;
		if (www.error != null)
		{
			Debug.Log("ERROR " +www.error);
			// On error the avatar falls back by gender: 1 gives the male sprite, any other value
			// the female one.
			Avatar.sprite = player.Body.Gender == 1 ? MaleSprite : FemaleSprite;
			yield break;
		}

		// A 4x4 DXT1 placeholder; LoadImageIntoTexture replaces its size and contents with the
		// downloaded image.
		var tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
		www.LoadImageIntoTexture(tex);
		// The sprite covers the whole texture with a centred pivot, then AvatarFixer.FixRatio
		// adjusts the Avatar image.
		Avatar.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
		AvatarFixer.FixRatio(Avatar);
	}
}

/// <summary>
/// Inspector-editable style; ChangeLabel matches Name against the action and applies the other
/// fields.
/// </summary>
[Serializable]
public class PlayerActionIconStyle
{
	public string Name;
	public string Text;
	public UnityEngine.Color TextColor;
	public bool ShowBetSize;
	public UnityEngine.Color BetSizeBgColor;
	public UnityEngine.Sprite Sprite;
}
