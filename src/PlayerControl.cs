/*
 * Drives one seat's avatar at a card table. It creates a floating name label and a free-seat
 * marker, binds reactive money and level values to that label, and turns incoming moves, wins,
 * emotions and timeouts into animator states, label styles and chip piles. Set(Player) has to run
 * before Set(Move), Set(UserWin), SetStack or Dispose, because it is what creates Money. Awake
 * finds the seat's scene anchors by names that end in the seat number. Chips are placed through
 * the one shared ChipsController, and card visuals come from a prefab that SetCards creates on
 * demand.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Net.Protocol;
using UnityEngine;

using UniRx;

public class PlayerControl : MonoBehaviour
{
	
    /// <summary>
    /// Null until Set(Player) creates it. Set(Player) also rebuilds it for each new occupant and
    /// disposes the old one.
    /// </summary>
    public LongReactiveProperty Money { get; private set; }
    /// <summary>
    /// Created in Set(Player). Update(Player) writes to it only once it exists.
    /// </summary>
    public IntReactiveProperty Level { get; private set; }
    public Net.Protocol.Player Player { get; private set; }
    public Transform Cards { get; private set; }
    public Transform StackPoint { get { return _stackPoint; } }

	public string DisplayName
	{
		get { return PlayerUtil.DisplayName(Player); }
	}

	[HideInInspector]
	public static bool isNeedSeatIcons = false;

	[HideInInspector]
	public FreeSeat freeSeat;

	public PlayerLabel PlayerLabel;

	public bool IsOwner
	{
		get { return PlayerUtil.IsOwner(Player); }
	}

	/// <summary>
	/// The number is read only in Awake, for the anchor-name lookups and freeSeat.seatNumber. Call
	/// this before Awake runs, or the anchors for seat 0 are used.
	/// </summary>
	public void SetSeatNumber(int n)
	{
		_seatNumber = n;
	}

	public bool IsUser(UserId userId)
	{
		return PlayerUtil.Eq(Player, userId);
	}

	/// <summary>
	/// The lookups build names by appending the number: seat 3 gives "dealer_button_03", and the
	/// default 0 gives "dealer_button_00".
	/// </summary>
	private int _seatNumber;

	private Animator _playerAnimator;
	private Animator _cardAnimator;
	private DealerDeckCards _playerCards;
	private Character _wardrobe;

	private ChipsController _chipsController;
	private Transform _stackPoint;
	private Transform _chipsControllerTransform;

	private GameObject _levelUp;

	/// <summary>
	/// Collects the chips created by Setbet and OnReleaseBet.
	/// </summary>
	private List<Transform> _betChips = new List<Transform>();
	private List<Transform> _stackChips = new List<Transform>();

	/// <summary>
	/// Reset to zero in HandleEndGame.
	/// </summary>
	private long sumWinner;

	public bool isGeneralWin;
	public bool isSideWin;

    #region Support

    #region Points
    // Bet stands for a point, where chip should be placed
    public Transform BetPoint;

    private Transform _handChips;

    public Transform DealerButton;
    #endregion
    #region Stack

    #endregion
    #region BetsChips
	
	/// <summary>
	/// Holds the last positive stake from Set(Move). OnReleaseBet uses it to decide how many chips
	/// leave the hand.
	/// </summary>
	private long _lastBet;
    #endregion

    #endregion
	/// <summary>
	/// Keeps names of up to 16 characters as they are. Longer names become 13 characters plus
	/// "...", so a 20-character name is shown as 16 characters.
	/// </summary>
	private string CutName()
	{
		string name = DisplayName;
		if (name.Length > 16)
		{
			name = name.Substring(0, 13) + "...";
		}
		return name;
	}

	/// <summary>
	/// The effect object is created once, at the player's origin, and only reactivated on later
	/// level-ups. The label shows whatever Level.Value holds at the moment of the call.
	/// </summary>
	private void LevelUp()
	{
		if (_levelUp == null)
		{
			_levelUp = Instantiate(Resources.Load("Effects/level up effect")) as GameObject;
			_levelUp.transform.parent = transform;
			_levelUp.transform.localPosition = Vector3.zero;
		}
		PlayerLabel.Level.text = Level.Value.ToString();
		_levelUp.SetActive(true);
		if (IsOwner)
			_wardrobe.PlaySound("New_level");
		AssetsCore.MessageSystem.Send("leveup", null);
	}

	/// <summary>
	/// Label and free-seat objects go under the shared labels parent, keeping their world position.
	/// They are moved to sibling index 0, so later siblings draw over them. The label stays hidden
	/// until Set(Player) shows it.
	/// </summary>
	void Awake()
	{
		var playerLabel = Instantiate(Resources.Load("UILabel")) as GameObject;
		PlayerLabel = playerLabel.GetComponent<PlayerLabel>();
		PlayerLabel.transform.SetParent(GUILogic.LabelsParent, true);
		PlayerLabel.gameObject.SetActive(false);
		PlayerLabel.transform.localRotation = new Quaternion(0, 0, 0, 0);
		PlayerLabel.transform.localScale = Vector3.one * 1.3f;
		PlayerLabel.transform.SetSiblingIndex(0);

		// The lambda passes this controller so the label knows which seat was clicked.
		PlayerLabel.Button.onClick.AddListener(() => PlayerLabel.OnClick(this));

		_playerAnimator = GetComponent<Animator>();
		_wardrobe = GetComponent<Character>();

		_chipsController = FindObjectOfType<ChipsController>();

        var freeSeatObj = Instantiate(Resources.Load("UIFreeSeat")) as GameObject;
		freeSeat = freeSeatObj.GetComponent<FreeSeat>();
		freeSeat.transform.SetParent(GUILogic.LabelsParent, true);
        // With no current table, the seat is treated as open.
        freeSeat.Show(isNeedSeatIcons, Client.CurrentTable != null ? Client.CurrentTable.IsOpen() : true);
        freeSeat.transform.localRotation = new Quaternion(0, 0, 0, 0);
        freeSeat.transform.localScale = Vector3.one * 3.3f;
		freeSeat.transform.SetSiblingIndex(0);
		freeSeat.TargetTransform = this.transform;
        freeSeat.seatNumber = _seatNumber;
        
        DealerButton = GameObject.Find("dealer_button_0" + _seatNumber).transform;
		_stackPoint = GameObject.Find("player_stack_0" + _seatNumber).transform;
		BetPoint = GameObject.Find("player_stake_0" + _seatNumber).transform;

		Cards = GameObject.Find("player_cards_0" + _seatNumber).transform;

		// Looks the controller up by the name Unity gives an instantiated prefab copy.
		_chipsControllerTransform = GameObject.Find("ChipsController(Clone)").transform;
	}

	private IDisposable _nameDisposeable;
    private IDisposable _currentCurrencyDisposable;

	/// <summary>
	/// Only the name subscription is released here. OnDisable releases the currency subscription.
	/// </summary>
	void OnDestroy()
	{
		if (_nameDisposeable != null) _nameDisposeable.Dispose();
	}

	private Transform _headBone;

	/// <summary>
	/// An empty seat hides its label and refreshes the free-seat marker once rules are loaded. For
	/// an occupied seat, the first frame with a main camera only looks up the head bone for the
	/// label to follow; this repeats every frame while the bone is not found. Later frames hide the
	/// marker and keep it on this transform.
	/// </summary>
	void Update()
	{
		if (Player == null)
		{
			PlayerLabel.gameObject.SetActive(false);
			if (Client.Rules != null && Client.Rules.RuleList != null)
                freeSeat.Show(isNeedSeatIcons, Client.CurrentTable != null ? Client.CurrentTable.IsOpen() : true);
			return;
		}

		if (Camera.main != null)
		{
			if (_headBone == null)
			{
				_headBone = transform.FindDeepChild("char_wom_Head");
				PlayerLabel.TargetTransform = _headBone;
				return;
			}
			if (Client.Rules != null && Client.Rules.RuleList != null)
                freeSeat.Show(false, Client.CurrentTable != null ? Client.CurrentTable.IsOpen() : true);
			freeSeat.TargetTransform = transform;
		}

	}

	/// <summary>
	/// Needs Player to be set already, because the old level is read before Player is replaced. The
	/// timeout check uses ==, so it fires only when TableFlags is exactly Timeout and no other bit
	/// is set.
	/// </summary>
	public void Update(Net.Protocol.Player player)
	{
		if (player.GameProfile.Level > Player.GameProfile.Level)
		{
			LevelUp();
		}

		Player = player;
		if (Money != null) Money.Value = Player.Money.Stack;
		if (Level != null) Level.Value = Player.GameProfile.Level;
		if (player.TableFlags == (int)AtTableFlags.Timeout)
		{
			_stackPoint.OffChilds();
			_chipsController.SetStack(_stackPoint);
			GetComponent<Character>().Build(player.Body, true);
		}

		SetCards();
	}

	public Boolean OnTimeout = false;

	/// <summary>
	/// Seats a player and rebuilds the label bindings. The previous name subscription is dropped
	/// first so two streams never write the label.
	/// </summary>
	public void Set(Net.Protocol.Player player)
	{
		if (_nameDisposeable != null)
		{
			_nameDisposeable.Dispose();
			_nameDisposeable = null;
		}
		Player = player;

        // The owner's label follows the Client.Name stream. The lambda ignores the emitted value
        // and recomputes CutName from Player. Other players' names are set once.
        if (IsOwner)
        {
            isNeedSeatIcons = false;

            _nameDisposeable = Client.Name.SubscribeToText(this.PlayerLabel.Name, (n) =>
                CutName());
        }
        else
        {
            this.PlayerLabel.Name.text = CutName();
        }

        // Here the timeout is tested bitwise, so other flag bits may be set alongside it.
        GetComponent<Character>().Build(player.Body, (Player.TableFlags & (int)AtTableFlags.Timeout) != 0);

        OnTimeout = (Player.TableFlags & (int)AtTableFlags.Timeout) != 0;

		if (Money != null) Money.Dispose();
		Money = new LongReactiveProperty();
		Money.Value = player.Money.Stack;
		PlayerLabel.gameObject.SetActive(true);

		float vipExpTime = 0.0f;

		if (Player != null)
		{
			vipExpTime = Player.GameProfile.VipExpirationTime;
		}

		PlayerLabel.Player = player;

		Level = new IntReactiveProperty();
		Level.Value = player.GameProfile.Level;
        // Math.Abs makes a negative stack display as a positive amount.
        _currentCurrencyDisposable = Money.SubscribeToText(PlayerLabel.Money, x => MoneyUtil.SimpleFormat(Math.Abs(x), Client.CurrentRule.Currency));
        Level.SubscribeToText(PlayerLabel.Level);
		// A null sprite from the callback starts a download through the label instead.
		PlayerUtil.Avatar(player, (Sprite sprite) =>
		{
			PlayerLabel.Avatar.sprite = sprite;
			if (sprite != null)
			{
				AvatarFixer.FixRatio(PlayerLabel.Avatar);
			}
			else
			{
				PlayerLabel.DownloadAvatar(player);
			}
		});
		ChangeLabel("label_default", OnTimeout ? "label_style_timeout" : "label_style_black", string.Empty, 0, 0);
		_stackPoint.OffChilds();

		SetCards();
	}

	public void TurnBegin()
	{
		ChangeLabel("label_expanded", "label_style_black", String.Empty, 0, 10);
		PlayerLabel.SetTimer();
	}

	public void RoundBegin() {
		if (!waitForGameEnd) {
			ChangeLabel("label_default", OnTimeout ? "label_style_timeout" : "label_style_black", string.Empty, 0, 0);
		}
	}

	public bool waitForGameEnd;

	// Динамически меняем состояние игрока (ставка/чек/fold etc)
	public void Set(Move move)
	{
		waitForGameEnd = false;
		PlayerLabel.ShowCards(null, null, null);

		Money.Value -= move.Dibs;

		PlayerLabel.StopTimer();
		isGeneralWin = false;
		isSideWin = false;

		var mask = (MoveAction) move.Action;

		if (mask.HasFlag(MoveAction.SET_STACK))
		{
			Money.Value = move.Dibs;
			Play(_cardAnimator, "Idle");
		}

		if (mask.HasFlag(MoveAction.CHECK))
		{
			Play(_playerAnimator, GetCardsAnimationName("check"));
			ChangeLabel("label_collapsed", "label_style_black", "check");
			waitForGameEnd = false;
		}

		if (mask.HasFlag(MoveAction.FOLD))
		{
			Play(_playerAnimator, GetCardsAnimationName("fold"));
			Play(_cardAnimator, GetCardsAnimationName("fold"));
			ChangeLabel("label_collapsed", "label_style_grey", "fold");
			waitForGameEnd = true;
		}

		if (mask.HasFlag(MoveAction.SHOW_MY_CARDS))
		{
			Play(_playerAnimator, GetCardsAnimationName("showdown"));
			Play(_cardAnimator, GetCardsAnimationName("showdown"));
			waitForGameEnd = true;
		}

		if (mask.HasFlag(MoveAction.TIMEOUT))
		{
			ChangeLabel("label_default", "label_style_timeout", string.Empty, 0, 0);
			HandleTimeout(move.Dibs);
			waitForGameEnd = false;
		}

		if (mask.HasFlag(MoveAction.READY))
		{
			HandleReady();
			ChangeLabel("label_default", "label_style_black", string.Empty, 0, 10);
			waitForGameEnd = false;
		}

		#region Betss
		// The animation is chosen by chip count: under 5 chips plays "bet", 5 to 14 plays
		// "bet_big", and 15 or more plays "allin". The same thresholds repeat in each bet block
		// below.
		if (mask.HasFlag(MoveAction.BET_CALL))
		{
			ChangeLabel("label_collapsed", "label_style_black", "allin", move.Dibs);
			waitForGameEnd = true;
			if (move.Dibs > 0)
			{
				if (_chipsController.GetChipsNumber(move.Dibs) < 5)
				{
					Play(_playerAnimator, GetCardsAnimationName("bet"));
				}
				else if (_chipsController.GetChipsNumber(move.Dibs) < 15)
				{
					Play(_playerAnimator, GetCardsAnimationName("bet_big"));
				}
				else
				{
					Play(_playerAnimator, GetCardsAnimationName("allin"));
				}
				_lastBet = move.Dibs;
			}
		}

		if (mask.HasFlag(MoveAction.BET_RAISE))
		{
			waitForGameEnd = true;
			ChangeLabel("label_collapsed", "label_style_black", "allin", move.Dibs);
			if (move.Dibs > 0)
			{
				if (_chipsController.GetChipsNumber(move.Dibs) < 5)
				{
					Play(_playerAnimator, GetCardsAnimationName("bet"));
				}
				else if (_chipsController.GetChipsNumber(move.Dibs) < 15)
				{
					Play(_playerAnimator, GetCardsAnimationName("bet_big"));
				}
				else
				{
					Play(_playerAnimator, GetCardsAnimationName("allin"));
				}
				_lastBet = move.Dibs;
			}
		}

		// Unlike BET_CALL and BET_RAISE, the plain bet, call and raise blocks leave waitForGameEnd
		// false, so RoundBegin resets their label.
		if (mask.HasFlag(MoveAction.BET))
		{
			ChangeLabel("label_collapsed", "label_style_black", "bet", move.Dibs);
			if (move.Dibs > 0)
			{
				if (_chipsController.GetChipsNumber(move.Dibs) < 5)
				{
					Play(_playerAnimator, GetCardsAnimationName("bet"));
				}
				else if (_chipsController.GetChipsNumber(move.Dibs) < 15)
				{
					Play(_playerAnimator, GetCardsAnimationName("bet_big"));
				}
				else
				{
					Play(_playerAnimator, GetCardsAnimationName("allin"));
				}
				_lastBet = move.Dibs;
			}
			waitForGameEnd = false;
		}

		if (mask.HasFlag(MoveAction.CALL))
		{
			ChangeLabel("label_collapsed", "label_style_black", "call", move.Dibs);
			if (move.Dibs > 0)
			{
				if (_chipsController.GetChipsNumber(move.Dibs) < 5)
				{
					Play(_playerAnimator, GetCardsAnimationName("bet"));
				}
				else if (_chipsController.GetChipsNumber(move.Dibs) < 15)
				{
					Play(_playerAnimator, GetCardsAnimationName("bet_big"));
				}
				else
				{
					Play(_playerAnimator, GetCardsAnimationName("allin"));
				}
				_lastBet = move.Dibs;
			}
			waitForGameEnd = false;
		}

		if (mask.HasFlag(MoveAction.RAISE))
		{
			ChangeLabel("label_collapsed", "label_style_black", "raise", move.Dibs);
			if (move.Dibs > 0)
			{
				if (_chipsController.GetChipsNumber(move.Dibs) < 5)
				{
					Play(_playerAnimator, GetCardsAnimationName("bet"));
				}
				else if (_chipsController.GetChipsNumber(move.Dibs) < 15)
				{
					Play(_playerAnimator, GetCardsAnimationName("bet_big"));
				}
				else
				{
					Play(_playerAnimator, GetCardsAnimationName("allin"));
				}
				_lastBet = move.Dibs;
			}
			waitForGameEnd = false;
		}
		#endregion
	}

	public void ViewCards()
	{
		if (_playerAnimator)
		{
			Play(_playerAnimator, GetCardsAnimationName("view_card"));
		}
		
		if (_cardAnimator != null)
		{
			Play(_cardAnimator, GetCardsAnimationName("view_card"));
		}
	}
	/// <summary>
	/// Does nothing when no label exists, so callers need no null check.
	/// </summary>
	private void ChangeLabel(string state, string style, string action = "", float betsize = 0, int priority = 0)
	{
		if (PlayerLabel == null)
		{
			return;
		}
		PlayerLabel.ChangeLabel(state, style, action, betsize, priority);
	}

	/// <summary>
	/// Creates the card prefab only while the card animator or card component is missing. It is
	/// skipped when TableFlags is exactly Timeout or WaitBB. The copy sits at the Cards anchor,
	/// rotated 90 degrees about X.
	/// </summary>
	void SetCards()
	{
		if (Player == null) return;
		if (_cardAnimator && _playerCards) return;

		if (Player.TableFlags == (int)AtTableFlags.Timeout || Player.TableFlags == (int)AtTableFlags.WaitBB) return;

		var o = Resources.Load("PlayerCards/card_player");
		if (o != null)
		{
			GameObject go = Instantiate(o) as GameObject;
			go.transform.parent = Cards;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
			_cardAnimator = go.GetComponent<Animator>();
			_playerCards = go.GetComponent<DealerDeckCards>();
		}
	}

	/// <summary>
	/// Builds names such as "pose_relax_fold_f" from a Mood above 0, the action and the gender. A
	/// Mood below 0 gives "stress", exactly 0 gives "normal", and an empty gender falls back to
	/// "m". Returns an empty string when the animator or wardrobe is missing.
	/// </summary>
	private string GetCardsAnimationName(string actionName)
	{
		if (!_playerAnimator || !_wardrobe)
		{
			return string.Empty;
		}
		var mood = "normal";
		var moodValue = _playerAnimator.GetFloat("Mood");
		if (moodValue > 0)
		{
			mood = "relax";
		}
		if (moodValue < 0)
		{
			mood = "stress";
		}
		var gender = _wardrobe.Gender;
		if (gender == string.Empty)
			gender = "m";

		return "pose_" + mood + "_" + actionName + "_" + gender;
	}

	/// <summary>
	/// delay is in seconds and handed to Invoke; -1 plays the showdown at once. cards must not be
	/// null while a card component exists.
	/// </summary>
	public void ShowCards(List<sbyte> cards, int delay = -1)
	{
		if (_playerCards != null)
			_playerCards.SetCards(cards.Select(x => (int)x).ToArray());

		

		if (delay != -1)
		{
			Debug.Log("SS I");
			Invoke("ShowdownDelayed", delay);
		}
		else
		{
			Play(_playerAnimator, GetCardsAnimationName("showdown"));
			Play(_cardAnimator, GetCardsAnimationName("showdown"));
		}
	}

	/// <summary>
	/// Called only by name through Invoke in ShowCards, so renaming it silently breaks the delayed
	/// showdown.
	/// </summary>
	private void ShowdownDelayed()
	{
		Play(_playerAnimator, GetCardsAnimationName("showdown"));
		Play(_cardAnimator, GetCardsAnimationName("showdown"));
	}

	/// <summary>
	/// bankName "gen" or "side" sets the matching win flag and, for the owner, plays a sound. Any
	/// other name only adds money and updates the gold label.
	/// </summary>
	public void Set(UserWin win, string bankName)
	{
		// The win is added to the stack and accumulated across pots in sumWinner for the gold label.
		Money.Value += win.Win;
		sumWinner += win.Win;
		if (bankName == "gen")
		{
			isGeneralWin = true;
			if (PlayerUtil.IsOwner(Player))
			{
				_wardrobe.PlaySound("win_gb");
			}
		}
		if (bankName == "side")
		{
			isSideWin = true;
			if (PlayerUtil.IsOwner(Player))
			{
				_wardrobe.PlaySound("win_spt");
			}
		}
		ChangeLabel("label_default", "label_style_gold", String.Empty, sumWinner, 10);
	}

	public void OnLevelUp(NewPlayerLevel msg)
	{
		LevelUp();		
	}

	public void HandleEndGame()
	{
		sumWinner = 0;
		waitForGameEnd = false;
	}

	public void DestroyCards()
	{
		if (_playerCards)
			_playerCards.DestroyCards();
	}

	/// <summary>
	/// If a card part is missing it tries SetCards, then fills two card slots with fixed values and
	/// rebinds the card animator to reset its state. For the owner it asks GameController to
	/// display the cards one second later.
	/// </summary>
	public void GotCards()
	{
		if (!_playerCards || !_playerAnimator)
			SetCards();

		if (_playerCards != null ) 
			_playerCards.SetCards(new int[] {1,1});

		if (_cardAnimator != null)
			_cardAnimator.Rebind();
		
		ViewCards();

		if (IsOwner)
			Invoke("DisplayCards", 1);
	}

	public void Set(Emotion emotion)
	{
		var e = GameFactory.Emotion(emotion);
		if (e != null)
		{
			Play(_playerAnimator, e.Animation);
		}
	}

	/// <summary>
	/// Frees the seat. Clearing Player makes the next Update hide the label again and bring back
	/// the free-seat marker. Money is zeroed, not disposed.
	/// </summary>
	internal void Dispose()
    {
        Player = null;
		Money.Value = 0;
		GetComponent<Character>().Clear();
		PlayerLabel.gameObject.SetActive(false);
		if (_stackPoint)
		{
			_stackPoint.OffChilds();
		}
	}

	/// <summary>
	/// With crossfade on, time is the blend duration. With it off, time is the normalized start
	/// point, so 1f jumps to the end of the clip.
	/// </summary>
	internal void Play(Animator animator, string anim, bool crossfade = true, float time = 0.3f, int layer = -1)
	{
		if (animator == null) return;
		if (crossfade)
		{
			animator.CrossFade(anim, time, layer);
		}
		else
		{
			animator.Play(anim, layer, time);
		}
	}

	/// <summary>
	/// Ignored for an empty seat. The chips are placed at BetPoint and added to _betChips.
	/// </summary>
	public void Setbet(long bet)
	{
		if (Player == null)
		{
			return;
		}
		if (BetPoint)
		{
			_betChips.AddRange(_chipsController.SetStack(BetPoint, bet, BetPoint));
		}
	}

	/// <summary>
	/// Clears the stack anchor and redraws it from the current Money.
	/// </summary>
	public void SetStack()
	{
		if (_stackPoint)
		{
			_stackPoint.OffChilds();
		}
		_chipsController.SetStack(_stackPoint, Money.Value, _stackPoint);
	}

	/// <summary>
	/// Restores a seat from a RoundBet message: it draws the stack, makes sure cards exist, and
	/// replays the mask as a Move, which also subtracts Dibs. It then snaps the card animator to
	/// the final frame of the fold, view or idle pose without blending.
	/// </summary>
	public void HandleDisposition(RoundBet msg)
	{
		if (Player == null)
		{
			return;
		}

		_chipsController.SetStack(_stackPoint, Money.Value, _stackPoint);
		SetCards();
		var move = new Move();
		move.Action = msg.Mask;
		move.Dibs = msg.Dibs;
		Set(move);

		if ((msg.Mask & GameController.FoldFlag) != 0)
		{
			Play(_cardAnimator, GetCardsAnimationName("fold"), false, 1f);
		}
		else
		if ((msg.Mask & GameController.BetCallFlag) != 0)
		{
			Play(_cardAnimator, GetCardsAnimationName("view_card"), false, 1f);
		}
		else
		{
			Play(_cardAnimator, "Idle", false, 1f);
			waitForGameEnd = false;
		}
	}

	/// <summary>
	/// 1 snaps to the fold pose and 2 to the view pose; any other value leaves the cards as they
	/// are. Every value sets waitForGameEnd.
	/// </summary>
	public void CheckCards(int flag)
	{
		SetCards();
		if (flag == 1)
			Play(_cardAnimator, GetCardsAnimationName("fold"), false, 1f);
		else if (flag == 2)
			Play(_cardAnimator, GetCardsAnimationName("view_card"), false, 1f);
		
		waitForGameEnd = true;
	}

	// Handles ready message
	public void HandleReady()
	{
	}

	// Handles timeout message
	public void HandleTimeout(long dibs)
	{
		OnTimeout = (dibs == 1);
		ChangeLabel("label_default", OnTimeout ? "label_style_timeout" : "label_style_black", string.Empty, 0, 0);
		GetComponent<Character>().Build(Player.Body, OnTimeout);
	}

	/// <summary>
	/// Caches the hand bone. While it is missing, each call searches again and returns false.
	/// </summary>
	bool CheckHand()
	{
		if (_handChips == null)
		{
			_handChips = transform.FindDeepChild("char_wom_RDigit32");
		}
		if (_handChips == null)
		{
			Debug.Log("NO HAND!");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Replaces _stackChips with a fresh pile built from the current Money.
	/// </summary>
	public void OnPlayerBet()
	{
		if (!CheckHand())
		{
			return;
		}
		_stackPoint.OffChilds();
		_stackChips = _chipsController.SetStack(_stackPoint, Money.Value, _stackPoint);
	}

	/// <summary>
	/// Creates _lastBet's chips at the hand bone, aimed at BetPoint, and pushes each one forward
	/// with force 150. Every chip needs a Rigidbody.
	/// </summary>
	public void OnReleaseBet()
	{
		if (!CheckHand())
		{
			return;
		}
		var released = _chipsController.SetStack(_handChips, _lastBet, BetPoint, 0.0f);
		foreach (var chip in released)
		{
			var rb = chip.GetComponent<Rigidbody>();
			rb.AddForce(transform.forward * 150);
		}
		_betChips.AddRange(released);
	}

	public void OnCheck()
	{
	}

	/// <summary>
	/// After this, re-enabling does not bind the money text again until Set(Player) runs.
	/// </summary>
	void OnDisable()
	{
        if (_currentCurrencyDisposable != null)
            _currentCurrencyDisposable.Dispose();
	}

	/// <summary>
	/// Called by name through Invoke in GotCards, so the method name must stay in step with that
	/// string.
	/// </summary>
	public void DisplayCards()
	{
		GameObject.FindObjectOfType<GameController>().DisplayCards();
	}
}
