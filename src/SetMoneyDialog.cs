/*
 * Shows a buy-in or raise dialog. ShowWindow checks the table's capacity and the player's funds,
 * sets the slider bounds from the table rule, the wallet and the current stack, then wires the
 * confirm button to one of three outcomes. Joining from the lobby goes through the TableInfo
 * overload of TakeASeat, which joins the table and sends the seat request from a scene-load
 * callback. Seating in a room calls GameController.Seat directly, and confirmations at the table
 * go out through OnConfirm. The auto-refill flag is reset to true by each ShowWindow, toggled by
 * TicTac together with the tick image, and passed along with every seat request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetsCore;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Net.Protocol;

public class SetMoneyDialog : AssetsCore.Window
{
    /// <summary>
    /// Carries the chosen action and amount to listeners when a table top-up or a raise is
    /// confirmed.
    /// </summary>
    [Serializable]
    public class BetEvent : UnityEvent<MoveAction, long> { }

    public enum EState
    {
        LOBBY,
        ROOM,
        TABLE
    }

    public static SetMoneyDialog instance;

    public Text Blinds;
    public Text SliderSumHelper;
    public Text Sum;
    public Text Wallet;
    public Text WindowCaption;
    public Text ConfirmCaption;
    public Button ConfirmButton;
    public Slider Slider;

    //TicTac stack
    public Image Fader;
    public Image Tik;
    public RectTransform CheckBox;

    public string keyLocalize = string.Empty;

    /// <summary>
    /// Lower slider bound for the raise branch of ShowWindow; the add-stack branches replace it
    /// with their own minimum.
    /// </summary>
    [HideInInspector]
    public long Min;
    /// <summary>
    /// Set to true once a seat request sent after joining a table returns the OK result.
    /// </summary>
    [HideInInspector]
    public bool hasStack;

    [HideInInspector]
    public BetEvent OnConfirm = new BetEvent();
    private GameController _game;
    private MoveAction _action;
    /// <summary>
    /// Passed to every seat request; TicTac keeps it in step with the tick image and ShowWindow
    /// resets it to true.
    /// </summary>
    private bool _autoRefill;

    // Use this for initialization
    void Start()
    {
        // The first instance to start becomes the shared one; any later instance destroys its own
        // game object.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        _game = FindObjectOfType<GameController>();
    }

    void OnDestroy()
    {
        Slider.onValueChanged.RemoveAllListeners();
    }

    public void TicTac()
    {
        // ShowWindow turns both on, so toggling them together keeps the visible tick matching the
        // flag.
        Tik.gameObject.SetActive(!Tik.gameObject.activeSelf);
        _autoRefill = !_autoRefill;
    }

    public void Seat()
    {
        // Seats at seat 0 through GameController with the rule's minimum buy-in; for example,
        // BigBet 10 and Entrance 20 give a stack of 200.
        var rule = Client.CurrentRule;

        TakeASeat(rule.BigBet * rule.Entrance);
    }

    public void ShowWindow(string action, EState state, TableInfo table = null, int seat = -1)
    {
        // A negative seat means a lobby join: no dialog is filled, the seat-icon flag is raised
        // and the table is joined with a zero stack.
        if (seat < 0)
        {
            PlayerControl.isNeedSeatIcons = true;
            TakeASeat(table, 0, seat);
            return;
        }
        else
        {
            WaitingForServerDialog.Hide();
        }

        // A full table stops here with an info message, before any of the dialog's UI is changed.
        if (table.PlayerCount == TableInfoHelper.Room(table).MaxPlayers)
        {
            InfoDialog.Show("Mobile.Info.MaxPlayers");
            return;
        }

        Slider.gameObject.SetActive(true);
        SliderSumHelper.gameObject.SetActive(true);

        var cur = TableInfoHelper.Rule(table).Currency;
        long wallet = 0;

        // Only Chip and Gold are read; any other currency leaves the wallet at 0.
        switch (cur)
        {
            case GameCurrency.Chip:
                wallet = Client.Chips.Value;
                break;
            case GameCurrency.Gold:
                wallet = Client.Gold.Value;
                break;
        }

        // AdvancedCheck returns an error key, or null when the table can be entered. Each known
        // key gets its own OK action and message arguments; any other key just shows the message.
        var checkError = TableInfoHelper.AdvancedCheck(table, true);
        if (checkError != null)
        {
            Action okAction = null;
            List<object> objects = new List<object>();

            switch (checkError)
            {
                case "Mobile.ConfirmEmail":
                    break;
                case "Mobile.RequiedLevel":
                    okAction = TurbostartHandler.Show;
                    objects.Add(table.LevelAllowed);
                    break;
                case "Mobile.EnoughtMoney":
                    okAction = () =>
                    {
                        // The buy dialog receives the table's currency and the wallet amount read
                        // above.
                        MessageSystemHelper.Send(Singleton<Client>.Instance, "BuyMoneyDialog",
                            new Dictionary<string, object>()
                            {
                        {"Currency", cur},
                        {"Money", wallet}
                            });
                    };
                    break;
            }

            InfoDialog.Show(checkError, InfoDialog.EIcon.INFO, callback: okAction, args: objects?.ToArray());
            return;
        }

        Show();

        if (_game == null)
            _game = FindObjectOfType<GameController>();
        long stack = 0;
        // The owner's current stack counts as 0 when there is no GameController or no owner.
        if (_game && _game.Owner)
            stack = _game.Owner.Money.Value;

        // The upper bound is the room for more chips under the stack cap, limited by the wallet.
        // Example: MaxStack 100, BigBet 10, stack 300, wallet 2000 gives min(700, 2000) = 700.
        long max = Mathf.FloorToInt(Mathf.Min(TableInfoHelper.Rule(table).MaxStack * TableInfoHelper.Rule(table).BigBet - stack, wallet));
        var min = Min;
        CheckBox.gameObject.SetActive(false);
        Fader.gameObject.SetActive(false);
        Tik.gameObject.SetActive(true);

        // Listeners are cleared before new ones are added, so repeated calls to ShowWindow leave
        // at most one confirm handler and one slider handler.
        ConfirmButton.onClick.RemoveAllListeners();
        Slider.onValueChanged.RemoveAllListeners();

        Slider.onValueChanged.AddListener((float a) =>
        {
            ValueChangeCheck(table);
        });

        var error = false;
        var canAddStack = true;
        _autoRefill = true;

        // Enum.Parse throws an ArgumentException when the action name is not a MoveAction member.
        _action = (MoveAction)Enum.Parse(typeof(MoveAction), action);

        if (_action == MoveAction.ORDER_ADD_STACK)
        {
            Wallet.text = MoneyUtil.SimpleFormat(wallet, cur);

            switch (state)
            {
                case EState.LOBBY:
                    ConfirmCaption.text = Localization.Get(keyLocalize + "Mobile.SetMoneyDialog.BetPanelStackOnSeatConfirm");
                    // The minimum buy-in is BigBet times Entrance, raised to the player's last
                    // stack; e.g. BigBet 10, Entrance 20 and LastStack 150 give min 200, while
                    // LastStack 350 gives 350.
                    min = TableInfoHelper.Rule(table).BigBet * TableInfoHelper.Rule(table).Entrance;
                    min = (long)Mathf.Max(min, Client.LastStack);

                    // When the cap leaves less room than the minimum, the slider is hidden and
                    // confirming seats with the minimum itself.
                    if (max < min)
                    {
                        Slider.gameObject.SetActive(false);
                        SliderSumHelper.gameObject.SetActive(false);

                        ConfirmButton.onClick.AddListener(() =>
                        {
                            // Lobby seating goes through the TableInfo overload, which joins the
                            // table and sends the seat request from the scene-load callback.
                            TakeASeat(table, min, seat, _autoRefill);
                            Close();
                        });
                    }
                    else
                    {
                        ConfirmButton.onClick.AddListener(() =>
                        {
                            TakeASeat(table, (long)Slider.value, seat, _autoRefill);
                            Close();
                        });
                    }
                    CheckBox.gameObject.SetActive(true);
                    break;
                case EState.ROOM:
                    ConfirmCaption.text = Localization.Get(keyLocalize + "Mobile.SetMoneyDialog.BetPanelStackOnSeatConfirmTable");
                    min = TableInfoHelper.Rule(table).BigBet * TableInfoHelper.Rule(table).Entrance;
                    min = (long)Mathf.Max(min, Client.LastStack);

                    if (max < min)
                    {
                        Slider.gameObject.SetActive(false);
                        SliderSumHelper.gameObject.SetActive(false);

                        ConfirmButton.onClick.AddListener(() =>
                        {
                            // Room seating skips the join and seats directly through
                            // GameController, with the seat cast to sbyte.
                            TakeASeat(min, (sbyte)seat, _autoRefill);
                            Close();
                        });
                    }
                    else
                    {
                        ConfirmButton.onClick.AddListener(() =>
                        {
                            TakeASeat((long)Slider.value, (sbyte)seat, _autoRefill);
                            Close();
                        });
                    }
                    CheckBox.gameObject.SetActive(true);
                    break;
                case EState.TABLE:
                    // A non-positive max means the stack is already at the cap; the message for
                    // that is shown below, once the UI is filled.
                    if (max <= 0)
                        canAddStack = false;
                    ConfirmCaption.text = Localization.Get(keyLocalize + "Mobile.SetMoneyDialog.BetPanelStackConfirm");
                    ConfirmButton.onClick.AddListener(() =>
                    {
                        OnConfirm.Invoke(_action, (long)Slider.value);
                        Close();
                    });
                    // Topping up at the table has no minimum, so the slider starts at 0.
                    min = 0;
                    break;
                default:
                    CheckBox.gameObject.SetActive(true);
                    break;
            }

            WindowCaption.text = Localization.Get(keyLocalize + "Mobile.SetMoneyDialog.BetPanelStackCaption");
            // The add-stack branches fail when the wallet cannot cover the minimum.
            error |= wallet < min;
        }
        else
        {
            // In the raise branch the amount comes from the current stack, ranging from Min up to
            // the whole stack.
            Wallet.text = MoneyUtil.SimpleFormat(stack, cur);
            max = stack;
            WindowCaption.text = Localization.Get(keyLocalize + "Mobile.SetMoneyDialog.BetPanelRiseCaption");
            ConfirmCaption.text = Localization.Get(keyLocalize + "Mobile.SetMoneyDialog.BetPanelRaiseConfirm");
            ConfirmButton.onClick.AddListener(() =>
            {
                OnConfirm.Invoke(_action, (long)Slider.value);
                Close();
            });
            error |= stack < min;
        }

        // The slider starts at its minimum, and Sum below shows that same value until the slider
        // moves.
        Slider.minValue = min;
        Slider.maxValue = max;
        Slider.value = min;

        Blinds.text = Localization.Get(keyLocalize + "Mobile.SetMoneyDialog.BetBlindsText") + " " + MoneyUtil.SimpleFormat(TableInfoHelper.Rule(table).SmallBet, cur) + "/" + MoneyUtil.SimpleFormat(TableInfoHelper.Rule(table).BigBet, cur);
        // The From and To keys fall back to the given default strings when no translation exists.
        SliderSumHelper.text = Localize("Mobile.SetMoneyDialog.From", "От ") + MoneyUtil.SimpleFormat(min, cur) + Localize("Mobile.SetMoneyDialog.To", " до ") + MoneyUtil.SimpleFormat(max, cur);
        Sum.text = MoneyUtil.SimpleFormat(min, cur);

        // Both failure checks run after the UI is filled, and then close the dialog opened by Show
        // above.
        if (!canAddStack)
        {
            InfoDialog.Show("Mobile.Info.FullMoneyStack");
            Close();
            return;
        }

        if (error)
        {
            // The OK callback opens the buy dialog with the same currency and wallet values as the
            // AdvancedCheck path.
            InfoDialog.Show("Mobile.Info.NotEnoughMoney", InfoDialog.EIcon.INFO, callback: () =>
            {
                MessageSystemHelper.Send(Singleton<Client>.Instance, "BuyMoneyDialog", new Dictionary<string, object>()
                {
                    {"Currency", cur},
                    {"Money", wallet}
                });
            });
            Close();
        }
    }

    public void ValueChangeCheck(TableInfo table)
    {
        // Shows the slider value rounded down, formatted in the table's currency; e.g. 1234.7
        // shows as 1234.
        Sum.text = MoneyUtil.SimpleFormat(Mathf.FloorToInt(Slider.value), TableInfoHelper.Rule(table).Currency);
    }

    private string Localize(string key, string def = null)
    {
        return Localization.Get(key, def);
    }

    /// <summary>
    /// Looks up GameController lazily, and does nothing when none is in the scene.
    /// </summary>
    private void TakeASeat(long stack, sbyte seat = 0, bool autoRefill = true)
    {
        if (_game == null)
        {
            _game = FindObjectOfType<GameController>();
        }

        if (_game == null)
        {
            return;
        }

        _game.Seat(stack, seat, autoRefill);
    }

    private void TakeASeat(TableInfo table, long stack, int seat = -1, bool autoRefill = true)
    {
        WaitingForServerDialog.Show();
        // A negative seat marks a lobby join, which gets no purchase check and no seat request,
        // only Client.Join with the lobby flag set.
        var lobby = seat < 0;

        // A failed purchase check hides the waiting dialog and stops here, before any join.
        if (!lobby && !TableInfoHelper.Buy(table, stack))
        {
            WaitingForServerDialog.Hide();
            return;
        }

        if (!lobby)
        {
            // The seat request is not sent now but deferred into the scene-load callback, which is
            // assigned before Client.Join is called.
            SceneManager.OnLoadCallback = delegate
            {
                var ts = new Net.Protocol.TakeASeat()
                {
                    Stack = stack,
                    AutoRefill = autoRefill,
                    Seat = (sbyte)seat
                };

                Client.Send(ts);
                // A non-OK result shows a failure message; an OK result marks hasStack.
                Client.CheckResult(SystemConstants.REQUEST_TAKE_A_SEAT, (int n) =>
                {
                    if (n != SystemConstants.RESULT_OK)
                    {
                        InfoDialog.Show("Mobile.Info.NotSeat");
                    }
                    else
                    {
                        if (seat >= 0)
                            hasStack = true;
                    }
                });
            };
        }

        // Lobby and seated joins both end here, and the join callback disables Client through
        // SetEnabled(false).
        Client.Join(table, () =>
        {
            Client.SetEnabled(false);
        }, lobby);
    }
}
