/*
 * Runs the client side of one poker table scene, from building the table and UI to reacting to
 * every server message for that table. Start loads the table prefab, UI, card sprites and one
 * PlayerControl per seat, wires each button to Move or a dialog, and subscribes to Client events.
 * Server messages arrive through OnExtensionResponse, which dispatches by type name to the Handle
 * methods. Those methods share the hand state: _myCards, _otherCards, _draw, Bank, _canShowCards,
 * AutoAction and the Players list indexed by seat minus one. HandleDealer resets a hand,
 * HandleDraw deals cards, HandleYourTurn plays a queued auto action or opens the turn controls,
 * and HandleWinners settles pots.
 */
using Net.Protocol;
using Sfs2X.Requests;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using AssetsCore;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using Extensions;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Chat group to color hex text, filled once by LoadColors from configs; OnChatMessage falls
    /// back to the SPECTATOR entry for groups missing here.
    /// </summary>
    internal Dictionary<ChatGroup, string> Colors = new Dictionary<ChatGroup, string>();
    /// <summary>
    /// One entry per table Character, created in Start; the entry at index n is seat n + 1, and an
    /// entry whose Player is null is an empty seat.
    /// </summary>
    internal List<PlayerControl> Players = new List<PlayerControl>();
    /// <summary>
    /// The 52 face sprites "Card0".."Card51", indexed by the low six bits of a card code from the
    /// server.
    /// </summary>
    internal List<Sprite> BigCards = new List<Sprite>();
    /// <summary>
    /// The five community card images, Card1..Card5 in the UI.
    /// </summary>
    internal List<Image> Cards = new List<Image>();
    /// <summary>
    /// The owner's two hole card images, Draw1 and Draw2; their sprite and color also carry fold
    /// and loss state within a hand.
    /// </summary>
    internal List<Image> MyCards = new List<Image>();
    internal List<string> ChatMessages = new List<string>();
    internal List<string> LogMessages = new List<string>();
    /// <summary>
    /// Auto action queued by the auto buttons; HandleYourTurn consumes it once and ClearAutoActions
    /// sets it back to NONE.
    /// </summary>
    internal AutoActionType AutoAction;
    internal GameObject UI;
    internal GUILogic GuiLogic;
    internal Table Table;

    /// <summary>
    /// Placeholder sprite for empty card slots; HandleWinners compares hole card sprites against it
    /// to tell whether the owner was dealt in.
    /// </summary>
    internal Sprite BackCard;
    internal Text ChatText;
    internal Text LogText;
    internal Text StackText;
    internal Text BanksText;
    internal Text CombinationText;

    /// <summary>
    /// Card back sprite shown on the labels of players who stayed in but revealed nothing at
    /// showdown.
    /// </summary>
    internal Sprite CardsBack;
    [HideInInspector]
	public bool isFold = false;
    [HideInInspector]
	public bool needDisplayCard = true;
	[HideInInspector]
	public bool canShowAutoButton = false;
	public static bool canPlay = false;

    /// <summary>
    /// Text subscriptions created in Start and TicketsLocalization, disposed in OnDisable; the
    /// currency one stays null for currencies other than Chip and Gold.
    /// </summary>
    private IDisposable _currentCurrencyDisposable;
    private IDisposable _currentTicketsDisposable;

    /// <summary>
    /// Whether the owner is offered the show-cards button after the hand: true on the owner's turn,
    /// false on a new hand, on the owner's fold, or once the owner's cards were already shown.
    /// </summary>
    private bool _canShowCards;
    private RiseHandler _raiseHandler;
    /// <summary>
    /// Owner hole cards and community cards as Card values, combined by CheckCombination and passed
    /// to the player labels.
    /// </summary>
    private List<Card> _myCards = new List<Card>();
    private List<Card> _otherCards = new List<Card>();

    /// <summary>
    /// Latest preflop Draw message, which carries the owner's hole cards; DisplayCards reads it.
    /// </summary>
    private Net.Protocol.Draw _draw;
    /// <summary>
    /// Seconds since the last Result from the server; only counted in test builds.
    /// </summary>
    private float LagTime;
    private string _currentState;
    /// <summary>
    /// Last owner stack seen by ParticlePlay, used to detect a stack increase.
    /// </summary>
    private long _currentStack;
    /// <summary>
    /// Counts owner stack updates up to 6; ParticlePlay emits particles only once it is above 4,
    /// and OnDisable resets it.
    /// </summary>
    public int playParticle = 0;
    /// <summary>
    /// Chip spawn points remembered by CreateSidePotChips so ClearSidePotChips can hide those chips
    /// later.
    /// </summary>
    private List<GameObject> _sidePotPoints;

    /// <summary>
    /// Hands finished while seated, counted in HandleWinners; static, so the count carries over
    /// between table scenes in one run.
    /// </summary>
    internal static int PlayGames { get; private set; }

    /// <summary>
    /// MoveAction values used as bit masks against YourTurn.Mask in HandleYourTurn, so each allowed
    /// action is one bit.
    /// </summary>
    public static int CallFlag = (int)MoveAction.CALL;
    public static int RaiseFlag = (int)MoveAction.RAISE;
    public static int CheckFlag = (int)MoveAction.CHECK;
    public static int FoldFlag = (int)MoveAction.FOLD;
    public static int BetCallFlag = (int)MoveAction.BET_CALL;
    public static int BetRaiseFlag = (int)MoveAction.BET_RAISE;

    /// <summary>
    /// Builds a new list on each read, holding only occupied seats; HandleWinners relies on this
    /// when it removes entries from its copy.
    /// </summary>
    internal List<PlayerControl> ActivePlayers
    {
        get { return Players.FindAll(it => it.Player != null); }
    }

    /// <summary>
    /// Pot shown in BanksText; created and bound in Start, so it is null before Start runs.
    /// </summary>
    internal LongReactiveProperty Bank { get; private set; }

    /// <summary>
    /// Auto actions the owner can queue before their turn; each maps to a fixed preference order in
    /// HandleYourTurn.
    /// </summary>
    internal enum AutoActionType
	{
		NONE,
		CALLANY,
		CHECKCALL,
		CHECKFOLD,
		FOLD
	}

    /// <summary>
    /// Last YourTurn message received for the owner.
    /// </summary>
    internal YourTurn YourTurn { get; private set; }

    /// <summary>
    /// The seat that belongs to the local user, set in OnCreatePlayers; it is null while the user
    /// only watches.
    /// </summary>
    internal PlayerControl Owner { get; private set; }

    internal DealerController DealerController { get; private set; }

    internal Net.Protocol.Draw draw
    {
        get { return _draw; }
    }

    /// <summary>
    /// Copies the hole cards from _draw into MyCards and _myCards, at most as many as there are
    /// images. Each code is masked to its low six bits to index BigCards, e.g. code 0x45 &amp; 0x3F
    /// = 5 gives the sprite "Card5".
    /// </summary>
    public void DisplayCards()
    {
        if (_draw != null && needDisplayCard)
        {
            _myCards.Clear();
            for (int i = 0; i < Math.Min(MyCards.Count, _draw.Cards.Count); i++)
            {
                int index = _draw.Cards[i] & 0x3F;
                MyCards[i].sprite = BigCards[index];
                _myCards.Add(new Card(index));
            }
            AppsFlyer.trackEvent("Game", "DrawCards");

	        // Cards were dealt, so the combination is shown and needDisplayCard is cleared to
	        // block a second pass this hand; an empty draw means the owner is not in this hand and
	        // the auto buttons are hidden.
	        if (_draw.Cards.Count > 0)
	        {
                GuiLogic.combination.SetActive(true);
                CheckCombination();
	            needDisplayCard = false;
	            canShowAutoButton = true;
                isFold = false;
                GuiLogic.ButtonShowCards.SetActive(false);
            }
            else
            {
                GuiLogic.DisplayAutoButtons(false);
            }
        }
    }

    /// <summary>
    /// Sends the seat request, shows the stack panel, then re-sends the wait-for-big-blind choice
    /// from the checkbox.
    /// </summary>
    public void Seat(long stack, sbyte seat = 0, bool autoRefill = true)
    {
        TakeASeat(stack, seat, autoRefill);
        GuiLogic.DisplayStack(true);
        WaitBB();
    }

    /// <summary>
    /// Seats are one-based; any seat of 0 or below returns Owner, which is null while the user is
    /// not seated.
    /// </summary>
    public PlayerControl GetPlayerControl(sbyte seat)
    {
        return seat > 0 ? Players[seat - 1] : Owner;
    }

    public void SetActiveButtons(bool isActive)
    {
        GuiLogic.buttonsPanel.SetActive(isActive);
    }

    /// <summary>
    /// Sends the current state of the wait-for-big-blind checkbox as a WAIT_BB move.
    /// </summary>
    public void WaitBB()
    {
        WaitBigBlind(GuiLogic.WaitBB.GetComponent<WaitBbHandler>().isChecked);
    }

    #region Handling Client events
    private void OnApplicationFocus(bool hasFocus)
    {
    }

	/// <summary>
	/// Any Result from the server hides the waiting dialog and restarts the lag count in
	/// FixedUpdate.
	/// </summary>
	private void OnResult(Net.Protocol.Result result) {
		WaitingForServerDialog.Hide ();
		LagTime = 0;
	}
    #endregion

    /// <summary>
    /// Binds the tickets button text to Client.Tickets with the localized label, so it is redone
    /// when the language changes.
    /// </summary>
    private void TicketsLocalization()
    {
        _currentTicketsDisposable = Client.Tickets.SubscribeToText(GuiLogic.TicketsButtonText, x => LocalizationUtil.Tr("Mobile.Tickets") + " : " + x);
    }

    private void OnEnable()
    {
        Client.OnResult += OnResult;
    }

    /// <summary>
    /// Only in test builds: adds the step time each physics step and shows the waiting dialog once
    /// 15 seconds pass without a Result, e.g. at a 0.02 s step after 750 steps; OnResult resets it.
    /// </summary>
    private void FixedUpdate() {
		if (!Client.IsTestBuild)
			return;

		LagTime += Time.deltaTime;
		if (LagTime >= 15) {
			WaitingForServerDialog.Show ();
		}
	}

    /// <summary>
    /// Setup order matters: the UI must exist before GuiLogic is read, Players must exist before
    /// cached players are replayed, and EnableClient runs 0.1 s later so the first table requests
    /// go out after everything is built.
    /// </summary>
    private void Start()
    {
        Singleton<GameButtonsHandler>.Instance.DisplayPanel(true);
        MRoom room = GameFactory.Room(Client.CurrentTable);
        // The chips controller is loaded as a child; CreateSidePotChips later finds it in the
        // scene by type.
        GameObject o = (GameObject)Instantiate (Resources.Load ("ChipsController"));
        o.SetActive (true);
        o.transform.parent = transform;
        // Table model from the "tables" asset bundle for the room's RequireTable, reset to the
        // controller's origin, scale and rotation.
        GameObject go = Instantiate<GameObject>(AssetManager.Load<GameObject>("tables/" + room.RequireTable, "tables"));
        go.SetActive(true);
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        Client.OnCreatePlayers += OnCreatePlayers;
        Client.OnExtensionResponse += OnExtensionResponse;
        Client.OnAdvancedResult += OnAdvancedResult;
        Client.OnChatMessage += OnChatMessage;
        Client.OnReconnect += OnReconnect;
        UI = (GameObject)Instantiate (Resources.Load ("GameUI"));
        GuiLogic = UI.GetComponent <GUILogic> ();
        _raiseHandler = GuiLogic.riseHandler;
       
        Instantiate(Resources.Load("ExitGame"));
        WaitingForServerDialog.Hide();

        // The buy-in dialog and the raise panel both confirm with an action and an amount that go
        // straight to Move.
        SetMoneyDialog.instance.OnConfirm.AddListener((a, b) => 
        {
            Move(a, b);
        });

        _raiseHandler.OnConfirm.AddListener((a, b) =>
        {
            Move(a, b);
        });

        GuiLogic.WaitBB.onClick.AddListener(WaitBB);

        // The return button toggles the owner's timeout state through Timeout and hides itself.
        GuiLogic.ReturnButton.onClick.AddListener(() => { Timeout(); GuiLogic.ReturnButton.gameObject.SetActive(false); });

        Singleton<GameButtonsHandler>.Instance.lobbyButton.onClick.AddListener(() =>
        {
            OnUpLeave(); 
            Singleton<GameButtonsHandler>.Instance.DisplayPanel(false);
        });
       
        Singleton<GameButtonsHandler>.Instance.timeoutButton.onClick.AddListener(Timeout);

        GuiLogic.ButtonCheck.GetComponent<Button>().onClick.AddListener(() =>
        {
            Move(MoveAction.CHECK);
        });

        GuiLogic.ButtonFold.GetComponent<Button>().onClick.AddListener(() =>
        {
            Move(MoveAction.FOLD);
            DisplayAutoButtons(false);
        });

        GuiLogic.ButtonCall.GetComponent<Button>().onClick.AddListener(() =>
        {
            Move(MoveAction.CALL);
        });

        GuiLogic.ButtonBetCall.GetComponent<Button>().onClick.AddListener(() =>
        {
            Move(MoveAction.BET_CALL);
        });

        GuiLogic.ButtonRaise.GetComponent<Button>().onClick.AddListener(() =>
        {
            _raiseHandler.ShowPanel("RAISE", Client.CurrentTable);
        });

        GuiLogic.ButtonBetRaise.GetComponent<Button>().onClick.AddListener(()=>
        {
            _raiseHandler.ShowPanel("BET_RAISE", Client.CurrentTable);
        });

        // Each auto button sets its own AutoAction on click and NONE on reset, so at most one auto
        // action is held at a time.
        GuiLogic.ButtonAutoCheckFold.GetComponent<AutoActionGroupButton>().OnClick.AddListener(() =>
			{
				AutoAction = AutoActionType.CHECKFOLD;
			});
        
        GuiLogic.ButtonAutoCheckFold.GetComponent<AutoActionGroupButton>().OnReset.AddListener(() =>
        {
            AutoAction = AutoActionType.NONE;
        });

        GuiLogic.ButtonAutoCheckCall.GetComponent<AutoActionGroupButton>().OnClick.AddListener(() =>
			{
				AutoAction = AutoActionType.CHECKCALL;
			});

        GuiLogic.ButtonAutoCheckCall.GetComponent<AutoActionGroupButton>().OnReset.AddListener(() =>
        {
            AutoAction = AutoActionType.NONE;
        });

        GuiLogic.ButtonAutoCallAny.GetComponent<AutoActionGroupButton>().OnClick.AddListener(() =>
			{
				AutoAction = AutoActionType.CALLANY;
			});

        GuiLogic.ButtonAutoCallAny.GetComponent<AutoActionGroupButton>().OnReset.AddListener(() =>
        {
            AutoAction = AutoActionType.NONE;
        });

        Singleton<GameButtonsHandler>.Instance.upButton.onClick.AddListener(() => Up());

        GuiLogic.AddStackButton.GetComponent<Button>().onClick.AddListener(() => 
        {
            // Seat number for the add-stack order is Owner's index plus one; with no owner IndexOf
            // gives -1, so 0 is sent.
            SetMoneyDialog.instance.ShowWindow("ORDER_ADD_STACK", SetMoneyDialog.EState.TABLE, Client.CurrentTable, Players.IndexOf(Owner) + 1);
        });

		GuiLogic.ButtonShowCards.GetComponent<Button>().onClick.AddListener(()=>
        {
            Move(MoveAction.SHOW_MY_CARDS);
        });

        GuiLogic.ChatSendButton.onClick.AddListener(() =>
        {
            SendChat(GuiLogic.ChatInputField.text);
           GuiLogic.ChatInputField.text = string.Empty;
        });
        #region SendChatEvents
        // onEndEdit also fires when the field loses focus; the message is sent only if Enter or
        // keypad Enter was pressed in that frame.
        GuiLogic.ChatInputField.onEndEdit.AddListener((s) =>
        {
            if (Input.GetKeyDown(KeyCode.KeypadEnter) || (Input.GetKeyDown(KeyCode.Return)))
            {
                SendChat(s);
                GuiLogic.ChatInputField.text = string.Empty;
            }
        });
        #endregion


       // Asks for the last stack at this table, then opens the buy-in dialog with seat 0 once the
       // advanced result for that request arrives.
       Singleton<GameButtonsHandler>.Instance.seatButton.onClick.AddListener(() => 
       {
            Client.Send(new GetLastStack { TableId = Client.CurrentTable.TableId });
            Client.CheckAdvanceResult(SystemConstants.REQUEST_GET_LAST_STACK, n => SetMoneyDialog.instance.ShowWindow("ORDER_ADD_STACK", SetMoneyDialog.EState.ROOM, Client.CurrentTable, 0));
       });

        // The seat button stays hidden whenever the advanced table check returns something.
        if (TableInfoHelper.AdvancedCheck(Client.CurrentTable, false) != null)
        {
            Singleton<GameButtonsHandler>.Instance.seatButton.gameObject.SetActive(false);
        }

        Localization.OnChanged += SwitchLanguage;

        Singleton<GameButtonsHandler>.Instance.TableName.text = Client.CurrentTable.Room().DisplayName;
        Singleton<GameButtonsHandler>.Instance.TableId.text = "ID " + Client.CurrentTable.TableId;
        // Only languages 1 and 2 have flag sprites under Flags/; any other value hides both flag
        // images.
        if (Client.CurrentTable.Language == 1 || Client.CurrentTable.Language == 2)
        {
            Singleton<GameButtonsHandler>.Instance.LangImage.sprite = Resources.Load<Sprite>("Flags/" + Client.CurrentTable.Language);
            GuiLogic.Flag.sprite = Resources.Load<Sprite>("Flags/" + Client.CurrentTable.Language);
        }
        else
        {
            Singleton<GameButtonsHandler>.Instance.LangImage.gameObject.SetActive(false);
            GuiLogic.Flag.gameObject.SetActive(false);
        }

        // Blind label as small bet / big bet, each formatted in the table currency.
        GuiLogic.Blinds_big_panel.text = MoneyUtil.SimpleFormat(Client.CurrentTable.Rule().SmallBet, Client.CurrentRule.Currency) + "/" + MoneyUtil.SimpleFormat(Client.CurrentTable.Rule().BigBet, Client.CurrentRule.Currency);
        GuiLogic.NameTable.text = Client.CurrentTable.Room().DisplayName;
        GuiLogic.ID_table.text = "ID " + Client.CurrentTable.TableId;
        GuiLogic.Money.text = MoneyUtil.Format(Client.CurrentTable.AverageBank, Client.CurrentRule.Currency);

        ChatText = GuiLogic.ChatContentText;
        LogText = GuiLogic.LogContentText;
        StackText = GuiLogic.StackText;
        StackText.text = string.Empty;

		var currencyText = GuiLogic.CurrentCurrencyText;
		var currencyImage = GuiLogic.CurrentCurrencyImage;
        // The wallet label follows Client.Chips or Client.Gold depending on the table currency;
        // other currencies leave it unbound.
        switch (Client.CurrentRule.Currency)
        {
            case GameCurrency.Chip:
                _currentCurrencyDisposable = Client.Chips.SubscribeToText(currencyText, x => MoneyUtil.Format(x, GameCurrency.Chip));
                currencyImage.sprite = GuiLogic.ChipsIcon;
                currencyImage.color = new Color32(238, 52, 57, 255);
                currencyImage.SetNativeSize();
                break;
            case GameCurrency.Gold:
                _currentCurrencyDisposable = Client.Gold.SubscribeToText(currencyText, x => MoneyUtil.Format(x, GameCurrency.Gold));
                currencyImage.sprite = GuiLogic.GoldIcon;
                currencyImage.color = new Color32(255, 215, 0, 255);
                currencyImage.SetNativeSize();
                break;
        }

        TicketsLocalization();

        BanksText = GuiLogic.BankText;
        Bank = new LongReactiveProperty();
        Bank.SubscribeToText(BanksText, MoneyUtil.Format);

        CombinationText = GuiLogic.CombinationText;

        // All sprites under Cards; Find returns null for a name that is missing, so a gap would
        // leave a null entry in BigCards.
        List<Sprite> sprites = Resources.LoadAll<Sprite>("Cards").ToList();

        CardsBack = sprites.Find(it => it.name == "Back");
        for (int i = 0; i < 52; i++)
        {
            BigCards.Add(sprites.Find(it => it.name == "Card" + i));
        }

        // Finds Card1..Card5 for the board and Draw1..Draw2 for the hole cards anywhere under the
        // UI.
        for (int i = 1; i < 6; i++)
        {
            Cards.Add(UI.transform.FindDeepChild("Card" + i).GetComponent<Image>());
        }
        for (int i = 1; i < 3; i++)
        {
            MyCards.Add(UI.transform.FindDeepChild("Draw" + i).GetComponent<Image>());
        }
        BackCard = GuiLogic.PlaceHolder;

        Table = go.GetComponent<Table>();

		MaxCamera camera = UI.transform.FindDeepChild("GameCamera").GetComponent<MaxCamera>();
		camera.Table = Table.transform;
		camera.transform.position = Table.transform.position + Vector3.up * 2;
		camera.Init();

        // The dealer controller is added at runtime and receives Dealer, Draw, Disposition,
        // EndTradeRound and Winners messages.
        DealerController = Table.Dealer.gameObject.AddComponent<DealerController>();

        // Each Character is deactivated while PlayerControl is added so its seat number is set
        // before Unity runs the new component's Awake and OnEnable on reactivation.
        for (int i = 0; i < Table.Characters.Length; i++)
        {
            Character ch = Table.Characters[i];
            ch.gameObject.SetActive(false);
            Players.Add(ch.gameObject.AddComponent<PlayerControl>());
            Players[i].SetSeatNumber(i + 1);
            ch.gameObject.SetActive(true);
        }

        if (SetMoneyDialog.instance.hasStack)
        {
            GuiLogic.DisplayStack(true);
        }
        WaitBB();

        LoadColors();

        Invoke("EnableClient", 0.1f);
        LoaderPage.Hide();

        // Replays players the Client already holds for this table, since OnCreatePlayers was not
        // subscribed when they arrived.
        if (Client.CreatePlayers != null && Client.CreatePlayers.PlayerList != null)
        {
            List<Net.Protocol.Player> list = Client.CreatePlayers.PlayerList.FindAll(it => it.TableId == Client.CurrentTable.TableId);
            if (list.Count > 0)
            {
                OnCreatePlayers(new CreatePlayers { PlayerList = list });
            }
        }

        // When Client.IsDispositionMissing() is true, the disposition data the Client holds is
        // applied as a table snapshot.
        if (Client.IsDispositionMissing())
        {
            HandleDisposition(Client.GetDataDisposition().ReadFrom<Disposition>());
        }
    }

    /// <summary>
    /// Refreshes texts that depend on the language: the table name and the tickets label.
    /// </summary>
    private void SwitchLanguage()
    {
        Singleton<GameButtonsHandler>.Instance.TableName.text = Client.CurrentTable.Room().DisplayName;
        TicketsLocalization();
    }

    private void GoToShop()
    {
        InfoDialog.Show("Mobile.Info.GotoShop", InfoDialog.EIcon.INFO, null, () =>
        {
            LeaveHandler leave = new LeaveHandler();
            leave.LeaveFromTable();
            SceneManager.Load("Shop", true);
        });
    }

    /// <summary>
    /// A reconnect sends the user back to the main scene, dropping this table's state.
    /// </summary>
    private void OnReconnect()
    {
        SceneManager.Main();
    }

    /// <summary>
    /// Turns the client on and asks for the players at this table and the last stack.
    /// </summary>
    private void EnableClient()
    {
        Client.SetEnabled(true);
        Client.Send(new GuysAtTable { TableId = Client.CurrentTable.TableId });
        Client.Send(new GetLastStack());
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate group and the configs indexer throws on a missing key,
    /// so this runs once per Start and needs all eight chat color configs.
    /// </summary>
    private void LoadColors()
    {
        Dictionary<string, MConfig> configs = GameFactory.Configs;
        Colors.Add(ChatGroup.SYSTEM, configs["Chat.SYSTEM"].Text);
        Colors.Add(ChatGroup.ACTIONS, configs["Chat.ACTIONS"].Text);
        Colors.Add(ChatGroup.PLAYER, configs["Chat.PLAYER"].Text);
        Colors.Add(ChatGroup.MAINPLAYER, configs["Chat.MAINPLAYER"].Text);
        Colors.Add(ChatGroup.RESULTS, configs["Chat.RESULTS"].Text);
        Colors.Add(ChatGroup.ROUNDS, configs["Chat.ROUNDS"].Text);
        Colors.Add(ChatGroup.SPECTATOR, configs["Chat.SPECTATOR"].Text);
        Colors.Add(ChatGroup.VIPPLAYER, configs["Chat.VIPPLAYER"].Text);
    }

    #region Disposing (OnDisable)
    /// <summary>
    /// Removes the Client and Localization handlers added in Start and OnEnable and disposes the
    /// wallet and tickets bindings; playParticle is reset so the first stack updates after
    /// re-enabling emit nothing.
    /// </summary>
    private void OnDisable()
    {
        playParticle = 0;
        Client.OnCreatePlayers -= OnCreatePlayers;
        Client.OnExtensionResponse -= OnExtensionResponse;
        Client.OnAdvancedResult -= OnAdvancedResult;
        Client.OnChatMessage -= OnChatMessage;
        Client.OnReconnect -= OnReconnect;
        Client.OnResult -= OnResult;

        _currentCurrencyDisposable?.Dispose();
        _currentTicketsDisposable?.Dispose();

        Client.GetOwner();

        Localization.OnChanged -= SwitchLanguage;

        canPlay = false;
    }
    #endregion

    /// <summary>
    /// RAISE or BET_RAISE with a zero amount is dropped; a nonzero amount is always sent as RAISE,
    /// e.g. BET_RAISE 500 becomes RAISE 500. Every other action passes through unchanged.
    /// </summary>
    private void Move(MoveAction action, long dibs = 0)
    {
        switch (action)
        {
            case MoveAction.RAISE:
            case MoveAction.BET_RAISE:
                {
                    if (dibs != 0)
                    {
                        action = MoveAction.RAISE;
                    }
                    else
                        return;
                }
                break;
        }

        Client.Send(new Move { Action = (int)action, Dibs = dibs });

        // After any move except an add-stack order the turn controls are hidden with an empty
        // YourTurn, until the server sends the next turn.
        if (action != MoveAction.ORDER_ADD_STACK)
        {
            GuiLogic.Turn(false, new YourTurn());
        }
    }

	private void Leave() {
		Client.Send(new Move { Action = (int)MoveAction.LEAVE, Dibs = 0 });
        GuiLogic.HideControls();
        GuiLogic.DisplayStack(false);
        GuiLogic.DisplayBlindButton(false, false);
	}

    /// <summary>
    /// Toggles the owner's timeout: Dibs 0 when the owner is already on timeout, Dibs 1 otherwise.
    /// </summary>
    private void Timeout()
    {
        if (Owner.OnTimeout)
        {
            Client.Send(new Move { Action = (int)MoveAction.TIMEOUT, Dibs = 0 });           
        }
        else
        {
            Client.Send(new Move { Action = (int)MoveAction.TIMEOUT, Dibs = 1 });
        }
    }

	/// <summary>
	/// Sends WAIT_BB with Dibs 1 to wait for the big blind or 0 to not wait.
	/// </summary>
	private void WaitBigBlind(bool ok=true) {
		Client.Send (new Move { Action = (int)MoveAction.WAIT_BB, Dibs = ok ? 1 : 0});
	}

	/// <summary>
	/// Empty text is ignored; otherwise the message is sent, then echoed locally through
	/// OnChatMessage as MAINPLAYER so it gets the main-player color and prefix.
	/// </summary>
	private void SendChat(string text)
	{
		if (string.IsNullOrEmpty(text))
			return;

        ChatMessage message = new ChatMessage { Text = text, Sender = Client.User, Type = ChatType.PUBLIC };
        Client.Send(message);
        message.Group = ChatGroup.MAINPLAYER;
        OnChatMessage(message);

        GuiLogic.Chat.CloseSmilePanel();
    }

    /// <summary>
    /// With seat below 1 the seat is picked here: consecutive empty seats are grouped into runs and
    /// the middle of the longest run is taken. If no seat is empty, the seat value is sent as
    /// given.
    /// </summary>
    private void TakeASeat(long stack, sbyte seat = 0, bool autoRefill = true)
    {
        if (seat < 1)
        {
            List<Interval> intervals = new List<Interval>();
            // i is the one-based index of the run still open in intervals, or 0 when no run is
            // open.
            int i = 0;
            for (int j = 0; j < Players.Count; ++j)
            {
                PlayerControl control = Players[j];
                if (control.Player == null || control.Player.UserId == null)
                {
                    if (i == 0)
                    {
                        Interval run = new Interval();
                        run.first = j;
                        intervals.Add(run);
                        i = intervals.Count;
                    }
                }
                else if (i > 0)
                {
                    intervals[i - 1].last = j - 1;
                    i = 0;
                }
            }
            // A run still open at the end reaches the last seat.
            if (i > 0)
            {
                intervals[i - 1].last = Players.Count - 1;
                i = 0;
            }
            // Runs are sorted by length ascending so Last() is the longest; List.Sort is not
            // stable, so among runs of equal length no fixed one wins.
            intervals.Sort((x, y) => (x.last - x.first).CompareTo(y.last - y.first));
            if (intervals.Count > 0)
            {
                // Example with six seats and seats 2 and 6 taken: runs are indexes 0..0 and 2..4,
                // the longest is 2..4, its middle (2+4)/2 = 3 gives seat 4.
                PlayerControl control = Players[(intervals.Last().first + intervals.Last().last) / 2];
                seat = (sbyte)(Players.IndexOf(control) + 1);
            }
        }

        TakeASeat takeASeat = new TakeASeat
        {
            Stack = stack,
            AutoRefill = autoRefill,
            Seat = seat
        };

        Client.Send(takeASeat);
        // A failed seat request shows a message and turns the seat icons back on.
        Client.CheckResult(SystemConstants.REQUEST_TAKE_A_SEAT, n =>
        {
            if (n != SystemConstants.RESULT_OK)
            {
                InfoDialog.Show("Mobile.Info.NotSeat");
                PlayerControl.isNeedSeatIcons = true;
            }
        });
        
    }

	/// <summary>
	/// Handles USER_VALIDATE results only, and only when OK; int.Parse throws if a MoveAction
	/// parameter holds a non-number.
	/// </summary>
	private void OnAdvancedResult(AdvancedResult obj)
	{
		Util.Log("<color=green>" + obj + "\n" + String.Join(",", obj.ParamList.Select(i => i.ToString()).ToArray()) + "</color>");
		if (obj.ResultCode != SystemConstants.RESULT_OK)
		{
			return;
		}
		switch (obj.RequestCode)
		{
			case (int)AdvancedRequest.USER_VALIDATE:
				// A LEAVE parameter removes the local user's seat; a TIMEOUT parameter passes the
				// owner's current timeout flag, so an owner on timeout gets the controls back and
				// one who is not is put on timeout.
				if (obj.ParamList.Exists(it => it.Type == ResultParamType.MoveAction && int.Parse(it.Value) == (int)MoveAction.LEAVE))
				{
					DoUp(Client.User);
				}
				if (obj.ParamList.Exists(it => it.Type == ResultParamType.MoveAction && int.Parse(it.Value) == (int)MoveAction.TIMEOUT))
					{
						CheckTimeOut(Owner.OnTimeout);
					}
				break;
		}
	}

    /// <summary>
    /// The first five calls only record the value; after that, any increase over the last value
    /// emits 25 stack particles. The counter stops at 6 so it never grows further.
    /// </summary>
    private void ParticlePlay(long value)
    {
        if (_currentStack < value && playParticle > 4)
        {
            GuiLogic.StackParticle.Emit(25);
        }
        _currentStack = value;

        if (playParticle < 6)
        {
            playParticle++;
        }
    }

    /// <summary>
    /// Ignores a null list and any seat outside 1..Players.Count. A seat already held by the same
    /// user is only updated; otherwise the seat is filled, and if it is the local user, Owner is
    /// set and the seated UI is shown.
    /// </summary>
    private void OnCreatePlayers(CreatePlayers players)
    {
        if (players.PlayerList == null)
        {
            return;
        }
        foreach (Net.Protocol.Player player in players.PlayerList)
        {
            if (player.Seat > 0 && player.Seat - 1 < Players.Count)
            {
                PlayerControl control = Players[player.Seat - 1];
                if (control.IsUser(player.UserId))
                {
                    control.Update(player);
                    continue;
                }
                control.Set(player);
                control.SetStack();
                
                control.CheckCards(player.TableFlags);
                
                if (player.IsOwner())
                {
                    // The owner's Money drives both the stack text and the particle check from
                    // here on.
                    control.Money.SubscribeToText(StackText, MoneyUtil.Format);
                    control.Money.Subscribe(it => ParticlePlay(it));
                    Owner = control;
                    GuiLogic.ShowControls();
                    GuiLogic.DisplayStack(true);
                    Singleton<GameButtonsHandler>.Instance.seatButton.gameObject.SetActive(false);
                    Singleton<GameButtonsHandler>.Instance.upButton.gameObject.SetActive(true);
                    Singleton<GameButtonsHandler>.Instance.timeoutButton.gameObject.SetActive(true);
                    Singleton<GameButtonsHandler>.Instance.timeoutButton.transform.Find("Text").GetComponent<Text>().text = Localization.Get("Mobile.GameUi.Timeout");
					StartCoroutine(CameraSeatAnimation(control, 0.5f));
                    
                    // InSession means the owner is in the hand: the stack shows and the blind
                    // button is hidden, with timeout and fold flags restored. Outside a session
                    // the blind button is offered.
                    if ((player.TableFlags & (int)AtTableFlags.InSession) != 0)
                    {
                        GuiLogic.Avatar.Set(player);
                        GuiLogic.DisplayStack(true);
                        GuiLogic.DisplayBlindButton(false, true);
                        if ((player.TableFlags & (int)AtTableFlags.Timeout) != 0)
                        {
                            CheckTimeOut(false);
                        }
                        if ((player.TableFlags & (int)AtTableFlags.Fold) != 0)
                        {
                            DisplayAutoButtons(false);
                            isFold = true;                            
                        }
                    }
                    else
                    {
                        GuiLogic.Avatar.Set(player);
                        GuiLogic.DisplayBlindButton(true, false);
                    }
                    if ((player.TableFlags & (int)AtTableFlags.Timeout) != 0)
                    {
                        CheckTimeOut(false);
                        GuiLogic.Avatar.Set(player);
                        GuiLogic.DisplayBlindButton(false, false);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Waits the given delay, then points the camera at the seat and plays its seat view.
    /// </summary>
    private IEnumerator CameraSeatAnimation(PlayerControl player, float delay)
    {
        yield return new WaitForSeconds(delay);
        GuiLogic.Camera.Player = player.transform;
        GuiLogic.Camera.SetView("SeatAnimation");
    }

    /// <summary>
    /// Returns null when the user holds no seat.
    /// </summary>
    private PlayerControl GetPlayerControl(UserId id)
    {
        return Players.Find(it => it.IsUser(id));
    }

	/// <summary>
	/// Null for a sender without a seat; OnChatMessage drops PLAYER chat in that case.
	/// </summary>
	private string DisplayName(UserId id) {
		PlayerControl control = GetPlayerControl (id);
        return control != null ? control.DisplayName : null;
	}

    /// <summary>
    /// Routes each extension response by its type name to a handler; ServerInfos and any unknown
    /// type are ignored.
    /// </summary>
    private void OnExtensionResponse(string type, Sfs2X.Entities.Data.ISFSObject data)
    {
        switch (type)
        {
            case "LeaveRoom":
                DoUp(data.ReadFrom<LeaveRoom>().UserId);
                break;
            case "Move":
                HandleMove(data.ReadFrom<Move>());
                break;
            case "Draw":
                HandleDraw(data.ReadFrom<Net.Protocol.Draw>());
                break;
            case "Dealer":
                HandleDealer(data.ReadFrom<Dealer>());
                break;
            case "YourTurn":
                HandleYourTurn(data.ReadFrom<YourTurn>());
                break;
            case "Turn":
                HandleTurn(data.ReadFrom<Turn>());
                break;
			case "Winners":
                HandleWinners(data.ReadFrom<Winners>());
                break;
			case "EndTradeRound":
				HandleEndTradeRound(data.ReadFrom<EndTradeRound>());
				break;
            case "Disposition":
                HandleDisposition(data.ReadFrom<Disposition>());
                break;
			case "EmotionPlayed":
				HandleEmotionPlayed(data.ReadFrom<EmotionPlayed>());
				break;
            case "ShowPlayerCards":
                HandleShowPlayerCards(data.ReadFrom<ShowPlayerCards>());
                break;
            case "NewPlayerLevel":
                HandleNewPlayerLevel(data.ReadFrom<NewPlayerLevel>());
                break;
            case "ServerInfos":
                break;
        }
    }

    /// <summary>
    /// Seat 0 means the owner. The first two card codes are shown on the seat and its label; once
    /// the owner's own cards appear, _canShowCards stays false for the rest of the hand.
    /// </summary>
    private void HandleShowPlayerCards(ShowPlayerCards msg)
    {
        foreach (PlayerCards it in msg.PlayerCards)
        {
            PlayerControl control = it.Seat == 0 ? Owner : GetPlayerControl(it.Seat);
            if (control)
            {
                control.ShowCards(it.Cards, -1);
                List<Card> cards = new List<Card> { new Card(it.Cards[0] & 0x3F), new Card(it.Cards[1] & 0x3F) };
                control.PlayerLabel.ShowCards(new Sprite[] { BigCards[it.Cards[0] & 0x3F], BigCards[it.Cards[1] & 0x3F] }, cards, _otherCards, true, control);
            }
            _canShowCards &= control != Owner;
        }
    }

    /// <summary>
    /// Level changes apply only while the user is seated.
    /// </summary>
    private void HandleNewPlayerLevel(NewPlayerLevel msg)
    {
        if (Owner)
        {
            Owner.Level.Value = msg.Level;
            Owner.OnLevelUp(msg);
        }
    }

    private void HandleEmotionPlayed(EmotionPlayed msg)
    {
        Util.Log(msg);
        PlayerControl control = GetPlayerControl(msg.Caster);
        if (control)
        {
            control.Set(msg.Emotion);
        }
    }

    /// <summary>
    /// Applies a full table snapshot: pot, the board cards received, each seat's round bet and the
    /// dealer state.
    /// </summary>
    private void HandleDisposition(Disposition msg)
    {
        Util.Log(msg);

        Bank.Value = msg.Pot;
        BanksText.text = MoneyUtil.Format(Bank.Value);

        for (int i = 0; i < msg.Cards.Count; i++)
        {
            Cards[i].sprite = BigCards[msg.Cards[i] & 0x3F];
        }

        foreach (RoundBet it in msg.RoundBets)
        {
            PlayerControl control = GetPlayerControl(it.Seat);
            if (control)
            {
                control.HandleDisposition(it);
            }
        }
        this.DealerController.Set(msg);
    }

	/// <summary>
	/// Clears old side pot chips, then labels and stacks chips for each side pot, stopping at the
	/// number of side pot handlers so extra pots are not shown. A nonzero dealer bank replaces the
	/// pot.
	/// </summary>
	private void HandleEndTradeRound(EndTradeRound msg)
	{
        Util.Log(msg);
        ClearSidePotChips();
		List<SidePot> listSidePot = msg.SidePots;
		for (int i = 0; i < listSidePot.Count; i++)
		{
			if (i >= GuiLogic.sidepots.Count)
			{
				break;
			}
			GuiLogic.sidepots[i].SetSidePot(listSidePot[i].SidePotValue);
            CreateSidePotChips(listSidePot, i);
        }

		this.DealerController.Set(msg);
        
        if (msg.DealerBank != 0)
		{
            Bank.Value = msg.DealerBank;
        }
	}

    /// <summary>
    /// Looks up the bank spawn points and the chips controller in the scene on each call, stacks
    /// chips at the side pot label target and remembers the spawn points for clearing.
    /// </summary>
    private void CreateSidePotChips(List<SidePot> listSidePot, int i)
    {
        var pointsForSpawn = GameObject.FindObjectOfType<BankLabelPosition>();

        var chipsController = GameObject.FindObjectOfType<ChipsController>();

                Transform target =
                  GuiLogic.sidepots[i].GetComponent<SidePotLabelPosition>().TargetTransform;
                chipsController.SetStack(target, listSidePot[i].SidePotValue, target, 0.02F);
                _sidePotPoints = pointsForSpawn.SidePotPoints;
                Debug.Log("Spawn sidePot success");
    }

    /// <summary>
    /// Hides every chip under the remembered spawn points; does nothing before the first side pot
    /// was spawned.
    /// </summary>
    private void ClearSidePotChips()
    {
        if (_sidePotPoints != null)
        {
            foreach (var point in _sidePotPoints)
            {
                foreach (Transform chip in point.transform)
                {
                    chip.gameObject.SetActive(false);
                }
            }

            Debug.Log("Clear chips!");
        }
    }

    /// <summary>
    /// Pays the general bank and each side pot to their winners, gives any remainder to the modulo
    /// seat, greys out a losing owner's cards, points the camera at the winners and reveals the
    /// shown cards.
    /// </summary>
    private void HandleWinners(Winners msg)
    {
        Util.Log(msg);
        // gbCount ends as the part of the general bank not paid to named winners, e.g. a bank of
        // 101 split 50 and 50 leaves 1 for ModuloSeat.
        long gbCount = msg.GeneralBank;
        bool isOwnerWin = false;
        // All labels fade to half first; winners are raised back to full at the end, so only
        // losers stay faded.
        foreach (PlayerControl player in ActivePlayers)
        {
            player.PlayerLabel.FadeCards(0.5F);
        }
        List<PlayerControl> listWinners = new List<PlayerControl>();
        // Sum of winner positions, divided by the winner count later to aim the camera at their
        // center.
        Vector3 accent = new Vector3();
        foreach (var it in msg.GeneralBankWinners)
        {
            PlayerControl control = Players.Find(pIt => pIt.IsUser(it.UserId));
            if (control)
            {
                control.Set(it, "gen");
                listWinners.Add(control);
                accent += control.transform.position;
            }
            if (control == Owner)
            {
                isOwnerWin = true;
            }
            gbCount -= it.Win;
        }

		if (msg.ModuloSeat > 0 && gbCount > 0) {
			PlayerControl control = GetPlayerControl (msg.ModuloSeat);
			if (control) {
				control.Money.Value += gbCount;
			}
			if (control == Owner) {
				isOwnerWin = true;
			}
        }

        // Each side pot is settled the same way, with its own remainder going to the pot's modulo
        // seat.
        foreach (SidePot it in msg.SidePots)
        {
            long spCount = it.SidePotValue;
            if (it.Winners != null)
            {
                foreach (var winner in it.Winners)
                {
                    PlayerControl control = GetPlayerControl(winner.Seat);
                    if (control)
                    {
                        control.Set(winner, "side");
                        listWinners.Add(control);
                        accent += control.transform.position;
                    }
                    if (control == Owner)
                    {
                        isOwnerWin = true;
                    }
                    spCount -= winner.Win;
                }
            }

            if (it.ModuloSeat > 0 && spCount > 0)
            {
                PlayerControl control = GetPlayerControl(it.ModuloSeat);
                if (control)
                {
                    control.Money.Value += spCount;
                }
                if (control == Owner)
                {
                    isOwnerWin = true;
                }
            }
        }

        // A losing owner's dealt cards turn grey; cards already faded by a fold have alpha 70/255,
        // under 0.5, so they keep the fold look.
        foreach (Image card in MyCards)
        {
            if (!isOwnerWin && card.sprite != BackCard)
            {
                if (card.color.a > 0.5f)
                {
                    card.color = new Color32(114, 114, 114, 255);
                }
            }
        }

        foreach (PlayerControl player in listWinners)
        {
            player.PlayerLabel.FadeCards(1F);
        }

        // The camera accent runs only in the Orbital view, with the ViewWinner preference on
        // (default 1), and with at least one winner.
        if (GuiLogic.Camera._currentView.Name == "Orbital" && PlayerPrefs.GetInt("ViewWinner", 1) == 1 && listWinners.Count > 0)
        {
            accent /= listWinners.Count;
            GuiLogic.Camera.MakeAccent("Orbital", accent: accent);
        }

        this.DealerController.Set(msg);

        foreach (PlayerControl player in ActivePlayers)
        {
            player.HandleEndGame();
        }
        if (msg.PlayersCards != null)
        {
            // Each revealed hand starts 2 later than the one before it, so showdown cards appear
            // one seat at a time.
            int showDelay = 0;
            List<PlayerControl> unshown = ActivePlayers;
            foreach (PlayerCards it in msg.PlayersCards)
            {
                PlayerControl control = it.Seat==0 ? Owner : GetPlayerControl(it.Seat);
                if (control == Owner)
                {
                    _canShowCards = false;
                }
                // Players who folded, waited for the big blind or timed out are skipped and get no
                // delay slot.
                if ((control.Player.TableFlags & (int)AtTableFlags.Fold) != 0 || (control.Player.TableFlags & (int)AtTableFlags.WaitBB) != 0 || (control.Player.TableFlags & (int)AtTableFlags.Timeout) != 0)
                {
                    continue;
                }
                Debug.Log("SS");
                control.ShowCards(it.Cards, showDelay); 
                showDelay += 2;
                if (it.Cards != null)
                {
                    // What remains in unshown after this loop are active players who showed nothing.
                    // Those still in play get card backs.
                    unshown.Remove(control);
                    List<Card> cards = new List<Card> { new Card(it.Cards[0] & 0x3F), new Card(it.Cards[1] & 0x3F) };
                    control.PlayerLabel.ShowCards(new Sprite[] { BigCards[it.Cards[0] & 0x3F], BigCards[it.Cards[1] & 0x3F] }, cards, _otherCards,  true, control);
                }
            }
            foreach (PlayerControl player in unshown)
            {
                if ((player.Player.TableFlags & (int)AtTableFlags.Fold) == 0 && (player.Player.TableFlags & (int)AtTableFlags.WaitBB) == 0 && (player.Player.TableFlags & (int)AtTableFlags.Timeout) == 0)
                {
                    player.PlayerLabel.ShowCards(new Sprite[] { CardsBack, CardsBack }, null, null, false, player);
                }
            }
        }
        // Counts the hand and reports it at 1, 3, 5 and 10 hands; the show-cards button appears
        // only if the owner's cards were not shown or folded.
        if (Owner)
		{
			PlayGames++;
			if(new List<int>(){1, 3, 5, 10}.Contains(PlayGames))
				AppsFlyer.trackEvent("PlayGames", PlayGames.ToString ());
            GuiLogic.ButtonShowCards.SetActive(_canShowCards);
            GuiLogic.HideButtons();
            DisplayAutoButtons(false);
		}

		// Requests account data for the user IDs of all seated players, then hides the side pot
		// chips.
		GetPlayersAccounts message = new GetPlayersAccounts { UserIdList = ActivePlayers.Select(it => it.Player.UserId).ToList() };
		Client.Send(message);
        ClearSidePotChips();
    }
    
    /// <summary>
    /// Passes the minimum raise to both raise dialogs, then either plays the queued auto action or,
    /// when none applies, opens the turn controls. Without an owner it logs and returns, leaving
    /// the queued action in place.
    /// </summary>
    private void HandleYourTurn(YourTurn msg)
    {
        Util.Log(msg);
		
        GuiLogic.yourTurnAnim.SetTrigger ("show");
        YourTurn = msg;
        _canShowCards = true;
        SetMoneyDialog.instance.Min = msg.MinRaise;
        _raiseHandler.Min = msg.MinRaise;
        if (Owner == null)
        {
            Debug.LogError("HandleYourTurn: Owner is Null");
            return;
        }
		Owner.TurnBegin();
        // CALLANY tries call, bet-call, then check; CHECKCALL tries check then call; CHECKFOLD
        // tries check then fold; FOLD only folds. E.g. CHECKFOLD with only the fold bit set in
        // Mask sends FOLD.
        switch (AutoAction)
        {
            case AutoActionType.CALLANY:
                if ((msg.Mask & CallFlag) != 0)
                {
                    Move(MoveAction.CALL);
                    break;
                }
                else if ((msg.Mask & BetCallFlag) != 0)
                {
                    Move(MoveAction.BET_CALL);
                    break;
                }
                else if((msg.Mask & CheckFlag) != 0)
                {
                    Move(MoveAction.CHECK);
                    break;
                }
                goto default;
		    case AutoActionType.CHECKCALL:
				if ((msg.Mask & CheckFlag) != 0)
				{
					Move(MoveAction.CHECK);
					break;
				}
				else if((msg.Mask & CallFlag) != 0)
				{
					Move(MoveAction.CALL);
					break;
				}
				goto default;
			case AutoActionType.CHECKFOLD:
				if ((msg.Mask & CheckFlag) != 0)
				{
					Move(MoveAction.CHECK);
					break;
				}
				else if((msg.Mask & FoldFlag) != 0)
				{
					Move(MoveAction.FOLD);
					break;
				}
				goto default;
			case AutoActionType.FOLD:
				if ((msg.Mask & FoldFlag) != 0)
				{
					Move(MoveAction.FOLD);
					break;
				}
				goto default;
			default:
                GuiLogic.Turn(true, msg);
				break;
        }
        // Reached on every path past the owner check, so a queued auto action is used for one turn
        // only.
        ClearAutoActions();
    }

	/// <summary>
	/// Broadcasts "AutoActionReset" and clears the queued action.
	/// </summary>
	private void ClearAutoActions()
	{
        MessageSystem.Send("AutoActionReset");
		AutoAction = AutoActionType.NONE;
	}

    /// <summary>
    /// Marks the turn on the acting seat (seat 0 is the owner) and hides the owner's turn controls.
    /// </summary>
    private void HandleTurn(Turn msg)
    {
        Util.Log(msg);

        GetPlayerControl(msg.Seat).TurnBegin();
		GuiLogic.Turn (false, new YourTurn());
    }

    /// <summary>
    /// Starts a new hand: pot 0, card lists and images reset, the owner's cards back to full color,
    /// combination and show-cards button hidden, side pots zeroed, labels cleared and
    /// needDisplayCard set so the next draw is shown.
    /// </summary>
    private void HandleDealer(Dealer msg)
    {
        Util.Log(msg);
        Bank.Value = 0;
        _myCards.Clear();
        _otherCards.Clear();
        foreach (Image image in Cards)
        {
            image.sprite = BackCard;
        }
		foreach (var image in MyCards) {
			image.sprite = BackCard;
			image.color = new Color32(255, 255, 255, 255);
		}
		CombinationText.text = string.Empty;
        GuiLogic.combination.SetActive(false);
		GuiLogic.gameHelper.text = string.Empty;
        needDisplayCard = true;
        GuiLogic.ButtonShowCards.SetActive(false);
		_canShowCards = false;
        _currentState = "Preflop";
		GuiLogic.gameHelper.text = _currentState;
        GuiLogic.gameHelperAnim.SetTrigger("show");
        foreach (SidePotHandler sph in GuiLogic.sidepots)
        {
            sph.SetSidePot(0);
        }
        foreach (PlayerControl pl in ActivePlayers)
        {
            pl.PlayerLabel.ShowCards(null, null, null, null, null);
        }
        this.DealerController.Set(msg);
        ClearSidePotChips();
    }

    /// <summary>
    /// Preflop stores the draw, which holds the owner's hole cards, instead of touching the board.
    /// Flop, turn and river rewrite every board slot from msg.Cards and rebuild _otherCards;
    /// showdown changes no cards.
    /// </summary>
    private void HandleDraw(Net.Protocol.Draw msg)
    {
        switch (msg.Round)
        {
            case GameRound.Preflop:
                _draw = msg;
                _currentState = "Preflop";
                foreach (SidePotHandler sph in GuiLogic.sidepots)
                {
                    sph.SetSidePot(0);
                }

                foreach (PlayerControl it in ActivePlayers)
                {
                    it.PlayerLabel.ShowCards(null, null, null, null, null);
                    it.RoundBegin();
                    Debug.Log("CLEAR LABELS");
                }
                // A player who has not folded gets the blind button hidden when dealt in, or shown
                // when seated, not dealt and not on timeout.
                if (!isFold)
                {
                    if (_draw.Cards.Count > 0)
                    {
                        GuiLogic.DisplayBlindButton(false, false);
                    }
                    else if (Client.Player.Seat > 0 && !GuiLogic.isOnTimeout)
                    {
                        GuiLogic.DisplayBlindButton(true, false);
                    }
                }
                break;
            case GameRound.Flop:
                _currentState = "Flop";
                goto default;
            case GameRound.Turn:
                _currentState = "Turn";
                goto default;
            case GameRound.River:
                _currentState = "River";
                goto default;
            case GameRound.Showdown:
                break;
            default:
                _otherCards.Clear();
                for (int i = 0; i < msg.Cards.Count; i++)
                {
                    Cards[i].sprite = BigCards[msg.Cards[i] & 0x3F];
                    _otherCards.Add(new Card(msg.Cards[i] & 0x3F));
                }
                
                break;
        }

        // The round banner animates only when the round name changes.
        if (GuiLogic.gameHelper.text != _currentState)
        {
            GuiLogic.gameHelper.text = _currentState;
            GuiLogic.gameHelperAnim.SetTrigger("show");
        }

        this.DealerController.Set(msg);

        // Seats holding cards recompute their combination against the new board, then the owner's
        // combination text is refreshed.
        foreach (PlayerControl it in ActivePlayers)
        { 
            if (it.Cards != null)
            {
                it.PlayerLabel.UpdateCombination(_otherCards);
            }
        }
        CheckCombination();
    }

    /// <summary>
    /// A nonzero pot replaces the bank, since zero means no change. Seat 0 is the owner. A BET
    /// starts a new betting round on every seat before the move is applied.
    /// </summary>
    private void HandleMove(Move msg)
    {
        Util.Log("Move <color=green>" + msg + "</color>");

        if (msg.Pot != 0)
        {
            Bank.Value = msg.Pot;
        }
        PlayerControl control = msg.Seat == 0 ? Owner : GetPlayerControl(msg.Seat);
        Net.Protocol.Player player = control.Player;
        
        if (player != null)
        {
            if (msg.Action == (int)Net.Protocol.MoveAction.BET)
            {
                foreach (PlayerControl pl in ActivePlayers)
                {
                    pl.RoundBegin();
                }
            }
            control.Set(msg);
        }

        switch ((Net.Protocol.MoveAction)msg.Action)
        {
            case MoveAction.LEAVE:
                if (player != null)
                {
                    // When the owner is removed, an owner on timeout gets the inactive message;
                    // one whose stack is under the big bet is offered a money dialog with the
                    // currency and the wallet balance.
                    if (player.IsOwner())
                    {
                        long wallet = 0;
                        switch (Client.CurrentRule.Currency)
                        {
                            case GameCurrency.Chip:
                                wallet = Client.Chips.Value;
                                break;
                            case GameCurrency.Gold:
                                wallet = Client.Gold.Value;
                                break;
                        }

                        if (Owner.OnTimeout)
                        {
                            InfoDialog.Show("Mobile.Info.DelFromTableInactive");
                        }
                        else if (Owner.Money.Value < Client.CurrentTable.Rule().BigBet)
                        {
                            var currencyType = Client.CurrentRule.Currency;
                            InfoDialog.Show("Mobile.Info.DelFromTable", InfoDialog.EIcon.INFO, null, () =>
                            {
                                MessageSystemHelper.Send(Singleton<Client>.Instance, "BuyMoneyDialog", new Dictionary<string, object>()
                                {
                                    {"Currency", currencyType},
                                    {"Money", wallet},
                                });
                            });

                        }
                        // Up(false) sends nothing, so this leaves no new LEAVE request.
                        Up(false);
                    }

                    DoUp(player.UserId);
                }
                break;
            case MoveAction.TIMEOUT:
                      if (player != null)
                      {
                        if (player.IsOwner())
                        {
                            CheckTimeOut(false);
                        }
                      }
                break;
            case MoveAction.FOLD:
                if (player != null && player.IsOwner())
                {
                    _canShowCards = false;
                    DisplayAutoButtons(false);
                    // A fold by the owner fades the hole cards to alpha 70; HandleWinners and
                    // HandleDealer rely on that value.
                    foreach (Image im in MyCards)
                    {
                        im.color = new Color32(255, 255, 255, 70);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Frees the seat of the given user; if it was the owner, the spectator UI is restored first.
    /// </summary>
    private void DoUp(UserId user)
    {
        PlayerControl control = GetPlayerControl(user);
        if (control)
        {
            if (control.IsOwner)
            {
                OnUpLeave();
            }
            control.Dispose();
        }
        Util.Log("<color=blue>DoUp: "+user+"</color>");
    }

    /// <summary>
    /// Sends LEAVE only when hasMoney is true.
    /// </summary>
    private void Up(bool hasMoney = true)
    {
		if (hasMoney) { 
	        Move(MoveAction.LEAVE);
		}
    }

	/// <summary>
	/// Switches to the spectator layout: controls and stack hidden, top camera view, and seat
	/// button and seat icons back on.
	/// </summary>
	private void OnUpLeave() {
		GuiLogic.HideControls();
		GuiLogic.ReturnButton.gameObject.SetActive(false);
        GuiLogic.Camera.SetView("Top");
        GuiLogic.DisplayStack(false);
        GuiLogic.DisplayBlindButton(false, false);
        Singleton<GameButtonsHandler>.Instance.seatButton.gameObject.SetActive(true);
        Singleton<GameButtonsHandler>.Instance.upButton.gameObject.SetActive(false);
        Singleton<GameButtonsHandler>.Instance.timeoutButton.gameObject.SetActive(false);
        PlayerControl.isNeedSeatIcons = true;
    }

    private void OnChatMessage(ChatMessage msg)
    {
        Util.Log("<color=blue>" + msg + "</color>");

        // Groups without a configured color use the spectator color.
        string color = Colors.ContainsKey(msg.Group) ? Colors[msg.Group] : Colors[ChatGroup.SPECTATOR];
        switch (msg.Type)
        {
			case ChatType.PUBLIC:
			case ChatType.PRIVATE:
				string str = string.Empty;
				// Own messages get the localized main-player prefix; PLAYER messages get "name: "
				// and are dropped when the sender has no seat.
				if (msg.Group == ChatGroup.MAINPLAYER) {
					str += LocalizationUtil.Tr ("Game.MainPlayerChat");
				}
				if (msg.Group == ChatGroup.PLAYER) {
					string name = DisplayName (msg.Sender);
					if (string.IsNullOrEmpty (name)) {
						break;
					}

					str = str + name + ": ";
				}

				str = str + msg.Text;
				DoChatMessage (str, color, true);
				break;
        default:
                // System messages are formatted from their text, with RESULTS using the
                // multi-parameter format.
                if (msg.Text != null)
                {
                    if (msg.Group == ChatGroup.RESULTS)
                    {
                        DoChatMessage(MessageUtil.FormatMultiParam(msg.Text, true), color, true, false);
                    }
                    else
                    {
                        DoChatMessage(MessageUtil.Format(msg.Text, true), color);
                    }
                }
                break;
        }
    }

	/// <summary>
	/// Wraps the text in a rich text color tag before passing it to the chat panel.
	/// </summary>
	private void DoChatMessage(string text, string color = "FFFFFF", bool isChat = false, bool isCountIncrement = true)
	{
		text = "<color=#" + color + ">" + text + "</color>";
		GuiLogic.Chat.Message (text, 150);
	}

    /// <summary>
    /// Ranks the owner's hole cards together with the board and shows the localized name under
    /// "FriendPanel."; nothing happens without an owner.
    /// </summary>
    private void CheckCombination()
    {
        if (Owner == null)
        {
            return;
        }
        List<Card> list = new List<Card>(_myCards);
        list.AddRange(_otherCards);
        CombinationText.text = LocalizationUtil.Tr("FriendPanel." + RankingUtil.Ranking(list));
    }

    /// <summary>
    /// true takes the owner off timeout and restores controls, the timeout button and the stack;
    /// false puts the owner on timeout, hides controls and auto buttons and shows the return
    /// button.
    /// </summary>
    private void CheckTimeOut(bool onTimeout)
    {
        if (onTimeout)
        {
            Owner.HandleTimeout(0);
            GuiLogic.ShowControls();
            GuiLogic.ReturnButton.gameObject.SetActive(false);
            Singleton<GameButtonsHandler>.Instance.timeoutButton.gameObject.SetActive(true);
            GuiLogic.isOnTimeout = false;
            GuiLogic.StackGO.SetActive(true);
        }
        else
        {
            Owner.HandleTimeout(1);
            GuiLogic.HideControls();
            GuiLogic.ReturnButton.gameObject.SetActive(true);
            Singleton<GameButtonsHandler>.Instance.timeoutButton.gameObject.SetActive(false);
            GuiLogic.isOnTimeout = true;
            DisplayAutoButtons(false);
        }
    }

    /// <summary>
    /// Shows or hides every auto-action button and their panel together, keeping canShowAutoButton
    /// in step.
    /// </summary>
    private void DisplayAutoButtons(bool canDisplay)
    {
        canShowAutoButton = canDisplay;
        GuiLogic.ButtonAutoCallAny.SetActive(canDisplay);
        GuiLogic.ButtonAutoCheckCall.SetActive(canDisplay);
        GuiLogic.ButtonAutoCheckFold.SetActive(canDisplay);
        GuiLogic.AutoButtonsElement.SetActive(canDisplay);
    }
}
