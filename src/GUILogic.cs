/*
 * Drives a poker table's on-screen controls: the action buttons, the auto-action buttons, the move
 * countdown, the chat and log layout, the stack display and a few effects. Turn is the main entry
 * point: it reads the bit flags in a YourTurn message to choose which action buttons appear, and
 * it starts the countdown. Update then ticks the countdown down each frame against
 * Client.CurrentRule.MoveTime and calls StopTimer once it is no longer running. The
 * _isWaitStartGame flag, written only through DisplayBlindButton, changes both which branch Turn
 * takes and whether Update keeps ticking. Check is handed to Client.Check in Start and on every
 * frame to refresh the avatar and XP bar, and OnMessage is subscribed only while the component is
 * enabled.
 */
using Net;

using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Net.Protocol;



using AssetsCore;





public class GUILogic : MonoBehaviour
{
    
    public Transform LabelsParentTransform;
    public GestureController EmotionPanel;
    public Button EmotionButton;
    public GameObject ButtonCheck;
    public GameObject ButtonCall;
    public GameObject ButtonFold;
    public GameObject ButtonRaise;
    public GameObject ButtonBetRaise;
    public GameObject ButtonBetCall;
    public GameObject AutoButtonsElement;
    public Text CallText;
    public Text BetCallText;
    public GameObject ButtonAutoCheck;
    public GameObject ButtonAutoCall;
    public GameObject ButtonAutoCallAny;
    public GameObject ButtonAutoCheckCall;
    public GameObject ButtonAutoCheckFold;
    public Button ReturnButton;
    public GameObject ButtonShowCards;
    public MaxCamera Camera;
    public GameObject LogBox;
    public ChatController Log;
    public ChatController LogDocked;
    public ChatController Chat;
    public ScrollRect LogSR;
    public ScrollRect LogDockedSR;
    public ScrollRect ChatSR;
    public Animator ChatLogPanelAnimator;
    public InputField ChatInputField;
    public Button ChatSendButton;
    public Button AddStackButton;
    public Text ChatContentText;
    public Text LogContentText;
    public Text StackText;
    public Text BankText;
    public GameObject StackGO;
    public Text CurrentCurrencyText;
    public Image CurrentCurrencyImage;
    public Sprite ChipsIcon;
    public Sprite GoldIcon;
    public Sprite RfpIcon;
    public Text CombinationText;
    public Button GotoShop;
    public Button WaitBB;
    public Sprite PlaceHolder;
    public PlayerAvatar Avatar;
    public Slider PlayerProgress;
    public RiseHandler riseHandler;
    public GameObject buttonsPanel;
    public GameObject combination;
    public RectTransform TimerRt;
    public TimerHandler Timer;
    public Text allinText;
    public Text gameHelper;
    public Animator gameHelperAnim;
    public Animator yourTurnAnim;
    /// <summary>
    /// Static copy of LabelsParentTransform, set in Awake, so the static SortLabels can reach it
    /// without an instance; it stays null until an instance wakes.
    /// </summary>
    static public Transform LabelsParent = null;
    public List<SidePotHandler> sidepots;
    public Button TicketsButton;
    public Text TicketsButtonText;
    public Text rakeValue;
    public SidePotLabelPosition rakePos;
    public GameObject rake;
    public Text NameTable;
    public Text ID_table;
    public Text Blinds_big_panel;
    public Text Money;
    public Image Flag;
    public GameObject PanelTableInfo;
    /// <summary>
    /// Seconds the table info panel has been visible; Update hides the panel once this passes 5.
    /// </summary>
    private float timerActivePanelBlind;
    /// <summary>
    /// Read in Start to decide whether the table info panel opens; OnDisable clears it.
    /// </summary>
    public static bool isQuickGame;
    public ParticleSystem LevelUpParticle;
    public ParticleSystem StackParticle;
    private GameController _game;
    /// <summary>
    /// Set when a Raise or Bet button is offered; the next Turn call that is not this player's turn
    /// uses it to close an open SetMoneyDialog, then clears it.
    /// </summary>
    private bool _isNeedHideMoneyDlg;
    private bool _isWaitStartGame;
    private Animator _animator;
    private Color32 _activeColor = Color.white;
    private Color32 _nonActiveColor = new Color32(118, 118, 118, 255);

    /// <summary>
    /// Seconds left on the move countdown; -1 means stopped, and any negative value makes Update
    /// call StopTimer unless the player is waiting for the game to start.
    /// </summary>
    private float _timer = -1;
    public bool isOnTimeout { get; set; }
    
    private void Start()
    {
        Client.Check(Check);
        _game = FindObjectOfType<GameController>();
        combination.gameObject.SetActive(false);
        PanelTableInfo.SetActive(isQuickGame);
        timerActivePanelBlind += Time.deltaTime;

        // Counts table openings in TurboStart while TurboStartCount is missing or below 2. The
        // first opening stores 1, the second stores 2 and enables the turbo-start prompt for this
        // session, and a third stores 3 without setting the flag again.
        if(!PlayerPrefs.HasKey ("TurboStartCount") || PlayerPrefs.GetInt("TurboStartCount")<2)
        {
            if (!PlayerPrefs.HasKey ("TurboStart"))
            {
                PlayerPrefs.SetInt ("TurboStart", 1);

            }
            else
            {
                PlayerPrefs.SetInt ("TurboStart", PlayerPrefs.GetInt ("TurboStart") + 1);

            }

            if(PlayerPrefs.GetInt ("TurboStart")==2)
            {
                TurbostartHandler.canShowInCurrentSession = true;
            }
        }
        
    }

    private void OnEnable()
    {
        MessageSystem.OnMessage += OnMessage;
    }

    private void Awake()
    {
        LabelsParent = LabelsParentTransform;
    }
    

    private void Update()
    {
        Client.Check(Check);

        // Auto-hides the table info panel after it has been visible for more than 5 seconds in
        // total.
        if (PanelTableInfo.activeSelf)
        {
            timerActivePanelBlind += Time.deltaTime;
            if (timerActivePanelBlind > 5)
            {
                PanelTableInfo.SetActive(false);
            }
        }
        
        SortLabels();
        if (!_isWaitStartGame)
        {
            // Stops when there is no running countdown or the rule has no positive move time,
            // which also keeps the division below from using a zero MoveTime in this path.
            if (_timer < 0 || Client.CurrentRule == null || Client.CurrentRule.MoveTime <= 0)
            {
                StopTimer();
                return;
            }
        }
        // While waiting for the game to start, the stop check above is skipped, so the countdown
        // keeps decreasing.
        _timer -= Time.deltaTime;
        if (Client.CurrentRule != null)
        {
            // Example: MoveTime 20 and _timer 7.6 give a fill of 0.38 and the label "7", because
            // the cast to int truncates.
            Timer.UpdateTimer(_timer / Client.CurrentRule.MoveTime, ((int)_timer).ToString());
        }
    }

    void OnDisable()
    {
        MessageSystem.OnMessage -= OnMessage;
        isQuickGame = false;
    }

    static public void SortLabels()
    {
        if (LabelsParent != null)
            LabelsParent.gameObject.SortChildren();
    }

    private void Check()
    {
        // Unity's overloaded bool on this is false once the component has been destroyed, so a
        // late callback does nothing.
        if (!this)
            return;
        Avatar.Set(Client.Player);
        GameProfile profile = Client.Player.GameProfile;
        // Example: FromXP 100, CurrentXP 150, ToXP 300 gives 0.5; Max keeps the bar from going
        // below FromXP/ToXP.
        PlayerProgress.value = Mathf.Max(profile.FromXP, profile.CurrentXP) / (float)(profile.ToXP);
        
    }
    
    private void OnMessage(string msg)
    {
        // Exact string match; any other message is ignored.
        if (msg == "leveup")
        {
            LevelUpParticle.Emit(50);
        }
    }

    public void DisplayStack(bool isDisplay)
    {
        StackGO.SetActive(isDisplay);
        // Hiding the stack also tells SetMoneyDialog there is no stack.
        if(!isDisplay)SetMoneyDialog.instance.hasStack = false;
    }

    public void MoveTimer(float yCoord)
    {
        TimerRt.localPosition = new Vector3(TimerRt.localPosition.x, yCoord, TimerRt.localPosition.z);
    }
    /// <summary>
    /// Requires Client.CurrentRule to be set; restarts at the full move time, so the first draw
    /// shows a fill of 1.
    /// </summary>
    public void SetTimer()
    {
        Timer.gameObject.SetActive(true);
        _timer = Client.CurrentRule.MoveTime;
        Timer.UpdateTimer(_timer / Client.CurrentRule.MoveTime, ((int)_timer).ToString());
    }
    /// <summary>
    /// Runs on every frame while no countdown is active. It hides all action buttons and the raise
    /// panel, parks the timer at y 240, and shows the auto buttons only when the game allows them
    /// and the player is not on timeout.
    /// </summary>
    public void StopTimer()
    {
        Timer.gameObject.SetActive(false);
        riseHandler.HidePanel();
        MoveTimer(240);
        _timer = -1;
        ButtonCheck.SetActive(false);
        ButtonCall.SetActive(false);
        ButtonBetCall.SetActive(false);
        ButtonFold.SetActive(false);
        ButtonRaise.SetActive(false);
        ButtonBetRaise.SetActive(false);
        ButtonAutoCallAny.SetActive(_game.canShowAutoButton && !isOnTimeout);
        ButtonAutoCheckCall.SetActive(_game.canShowAutoButton && !isOnTimeout);
        ButtonAutoCheckFold.SetActive(_game.canShowAutoButton && !isOnTimeout);
        AutoButtonsElement.SetActive(_game.canShowAutoButton && !isOnTimeout);
    }

    public void Turn(bool myTurn, YourTurn msg)
    {
        // The player is waiting for the big blind and it is someone else's turn, so only WaitBB
        // stays visible and the auto buttons are hidden.
        if (_isWaitStartGame && !myTurn && !isOnTimeout)
        {
            DisplayBlindButton(true, false);
            ButtonCheck.SetActive(false);
            ButtonCall.SetActive(false);
            ButtonBetCall.SetActive(false);
            ButtonFold.SetActive(false);
            ButtonRaise.SetActive(false);
            ButtonBetRaise.SetActive(false);
            ButtonShowCards.SetActive(false);
        }
        else
        {
            // StopTimer first resets every action button; the lines after it then choose between
            // the action set (own turn) and the auto set (someone else's turn).
            StopTimer();
            ButtonAutoCallAny.SetActive(!myTurn && !isOnTimeout && _game.canShowAutoButton);
            ButtonAutoCheckCall.SetActive(!myTurn && !isOnTimeout && _game.canShowAutoButton);
            ButtonAutoCheckFold.SetActive(!myTurn && !isOnTimeout && _game.canShowAutoButton);
            AutoButtonsElement.SetActive(!myTurn && !isOnTimeout && _game.canShowAutoButton);
            ButtonCheck.SetActive(myTurn);
            ButtonCall.SetActive(myTurn);
            ButtonBetCall.SetActive(myTurn);
            ButtonFold.SetActive(myTurn);
            ButtonRaise.SetActive(myTurn);
            ButtonBetRaise.SetActive(myTurn);
            ButtonShowCards.SetActive(false);
            WaitBB.gameObject.SetActive(false);
        }

        // msg is read only in this branch.
        if (myTurn)
        {
            if (_game && _game.needDisplayCard)
            {
                _game.DisplayCards();
            }
            SetTimer();
            ButtonCheck.SetActive((msg.Mask & GameController.CheckFlag) != 0);
            ButtonCall.SetActive((msg.Mask & GameController.CallFlag) != 0);
            // Bet-call appears only when plain Call is not offered. Example: a mask with both
            // CallFlag and BetCallFlag set shows only Call.
            ButtonBetCall.SetActive((msg.Mask & GameController.BetCallFlag)  != 0 &&  !ButtonCall.activeSelf);
            ButtonFold.SetActive((msg.Mask & GameController.FoldFlag) != 0);
            ButtonRaise.SetActive((msg.Mask & GameController.RaiseFlag) != 0);
            // Likewise, Bet-raise appears only when Raise is not offered, so the accept label set
            // below is either "Raise" or "Bet".
            ButtonBetRaise.SetActive((msg.Mask & GameController.BetRaiseFlag)!=0 && !ButtonRaise.activeSelf);
            if (ButtonCall.activeSelf)
            {
                CallText.text = MoneyUtil.Format(msg.Call, Client.CurrentRule.Currency);
            }

            if (ButtonBetCall.activeSelf)
            {
                // Bet-call shows the player's current stack text as its amount.
                BetCallText.text = StackText.text;
            }
            if (ButtonRaise.activeSelf)
            {
                riseHandler.acceptButtonText.text = "Raise";
                    _isNeedHideMoneyDlg = true;
            }
            if (ButtonBetRaise.activeSelf)
            {
                riseHandler.acceptButtonText.text = "Bet";
                _isNeedHideMoneyDlg = true;
            }
        }
        else
        {
            // Closes the raise/bet amount dialog this player left open once the turn has passed,
            // then clears the flag.
            if (SetMoneyDialog.instance.IsVisible && _isNeedHideMoneyDlg) {
                SetMoneyDialog.instance.Close();
                _isNeedHideMoneyDlg = false;
            } else if (_isNeedHideMoneyDlg) {
                _isNeedHideMoneyDlg = false;
            }
        }
    }

    public void ShowControls()
    {
        EmotionButton.gameObject.SetActive(true);
        // Raises the log box to y 200 so it sits above the controls; HideControls drops it back to
        // 50.
        LogBox.transform.rectTransform().anchoredPosition = new Vector2(LogBox.transform.rectTransform().anchoredPosition.x, 200);
        AddStackButton.gameObject.SetActive(true);
        WaitBB.gameObject.SetActive(_isWaitStartGame);
        Chat.Lowered = false;
        Chat.CheckFading();
    }

    public void HideControls()
    {
        EmotionPanel.Hide();
        EmotionButton.gameObject.SetActive(false);
        LogBox.transform.rectTransform().anchoredPosition = new Vector2(LogBox.transform.rectTransform().anchoredPosition.x, 50);
        AddStackButton.gameObject.SetActive(false);
        Chat.Lowered = true;
        Chat.CheckFading();
        ButtonAutoCheckFold.SetActive(false);
        ButtonAutoCheckCall.SetActive(false);
        ButtonAutoCallAny.SetActive(false);
        AutoButtonsElement.SetActive(false);
        ButtonCheck.SetActive(false);
        ButtonCall.SetActive(false);
        ButtonBetCall.SetActive(false);
        ButtonFold.SetActive(false);
        ButtonRaise.SetActive(false);
        ButtonBetRaise.SetActive(false);
        ButtonShowCards.SetActive(false);
        WaitBB.gameObject.SetActive(false);

        // Unlike StopTimer, this hides the whole timer object rather than only resetting the
        // countdown.
        TimerRt.gameObject.SetActive(false);
    }

    public void HideButtons() {
        ButtonCheck.SetActive(false);
        ButtonCall.SetActive(false);
        ButtonBetCall.SetActive(false);
        ButtonFold.SetActive(false);
        ButtonRaise.SetActive(false);
        ButtonBetRaise.SetActive(false);
        TimerRt.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// The only place _isWaitStartGame is written; it controls Turn's waiting branch and whether
    /// Update keeps ticking.
    /// </summary>
    public void DisplayBlindButton(bool isBlindDisplay, bool isAutoDisplay) {
        _isWaitStartGame = isBlindDisplay;
        WaitBB.gameObject.SetActive(isBlindDisplay);
        DisplayAutoButtons(isAutoDisplay);
    }

    public void DisplayAutoButtons(bool isDisplay)
    {
        if (isDisplay)
        {
            ButtonShowCards.SetActive(false);
        }
        // Entering auto mode clears any all-in notice.
        if (allinText.gameObject.activeSelf && isDisplay)
        {
            allinText.gameObject.SetActive(false);
        }
        ButtonAutoCheckFold.SetActive(isDisplay && !isOnTimeout);
        ButtonAutoCheckCall.SetActive(isDisplay && !isOnTimeout);
        ButtonAutoCallAny.SetActive(isDisplay && !isOnTimeout);
        AutoButtonsElement.SetActive(isDisplay && !isOnTimeout);
        // On timeout the game's previous canShowAutoButton is kept, so StopTimer and Turn restore
        // the earlier choice once the timeout ends.
        if (_game != null && !isOnTimeout)
        {
            _game.canShowAutoButton = isDisplay;
        }
    }

    /// <summary>
    /// Looks up the Animator on the first call and caches it for later calls.
    /// </summary>
    private void Animate(string name)
    {
        if (_animator == null)
            _animator = GetComponent<Animator>();
        _animator.Play(name);
    }
    
}
