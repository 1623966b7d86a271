/*
 * Drives the bet/raise panel. ShowPanel sets up a slider from Min to the owner's stack, shows
 * preset buttons and colors for the given action, hides the game's action buttons, and wires
 * confirm to raise OnConfirm with the chosen amount. Confirm, slider and preset listeners are
 * removed and re-added on each open, so each keeps one handler. Plus and minus step the slider by
 * a tenth of the last maximum, and HidePanel restores the game buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Net.Protocol;

public class RiseHandler : MonoBehaviour
{
    public GUILogic guiLogic;

    public Text SliderSumHelper;
    public Text Sum;
    public Text Wallet;
    public Button ConfirmButton;
    public Slider Slider;
    public Text acceptButtonText;

    public GameObject raiseButtonsPanel;
    public Button bb3Button;
    public Button fiftyButton;
    public Button hundredButton;
    public Button allinButton;
    public Button plusButton;
    public Button minusButton;
    public Image sliderFill;
    public Sprite betSliderFill;
    public Sprite raiseSliderFill;
    public Color betColor;
    public Color raiseColor;
    public RectTransform sliderPanel;

    /// <summary>
    /// Slider lower bound, set before ShowPanel; a stack below it closes the panel and shows a
    /// not-enough-money dialog.
    /// </summary>
    [HideInInspector]
    public long Min;
    private GameController _game;
    private MoveAction _action;
    /// <summary>
    /// Slider maximum saved by ShowPanel; PlusClick and MinusClick take 10% of it as their step.
    /// </summary>
    private float _maxBetRise;

    [HideInInspector]
    public BetEvent OnConfirm = new BetEvent();
    [Serializable]
    public class BetEvent : UnityEvent<MoveAction, long>
    {
    }

    public void ShowPanel(string action, TableInfo table = null, int seat = -1)
    {
        
        gameObject.SetActive(true);
        // The preset row is shown unless the stored preference is something other than 1; a
        // missing key counts as shown.
        ShowAdvancedButtons(PlayerPrefs.GetInt("RaiseButtonsSettings", 1) == 1);
        
        ChangeColor(action);

        Slider.gameObject.SetActive(true);
        SliderSumHelper.gameObject.SetActive(true);
        if (_game == null)
        {
            _game = FindObjectOfType<GameController>();
        }


        _game.SetActiveButtons(false);

        // wallet holds the balance in the table's currency; any other currency leaves it at 0.
        GameCurrency cur = TableInfoHelper.Rule(table).Currency;

        long wallet = 0;

        switch (cur)
        {
            case GameCurrency.Gold:
                {
                    wallet = Client.Gold.Value;
                    break;
                }
            case GameCurrency.Chip:
                {
                    wallet = Client.Chips.Value;
                    break;
                }
        }
        long stack = 0;
        if (_game && _game.Owner)
        {
            stack = _game.Owner.Money.Value;
        }
        ChooseAdvancedButtons(_game.Bank.Value, stack);

        long max = Mathf.FloorToInt(Mathf.Min((TableInfoHelper.Rule(table).MaxStack * TableInfoHelper.Rule(table).BigBet - stack), wallet));

        var min = Min;
        ConfirmButton.onClick.RemoveAllListeners();
        Slider.onValueChanged.RemoveAllListeners();
        Slider.onValueChanged.AddListener((a) =>
        {
            ValueChangeCheck(table);
        });
        var playerHasNotMoney = false;

        // Enum.Parse throws if action is not a MoveAction member name.
        _action = (MoveAction)Enum.Parse(typeof(MoveAction), action);

        // The slider's upper bound, used below and by the all-in preset, is the owner's current
        // stack.
        max = stack;

        ConfirmButton.onClick.AddListener(() =>
        {
            // The slider value is truncated to long on confirm.
            OnConfirm.Invoke(_action, (long)Slider.value);
            HidePanel();
        });

        // Preset button listeners are cleared too, so each open keeps one handler per button.
        bb3Button.onClick.RemoveAllListeners();
        fiftyButton.onClick.RemoveAllListeners();
        hundredButton.onClick.RemoveAllListeners();
        allinButton.onClick.RemoveAllListeners();
        // Presets set raw values and the Slider clamps them to its range. For example, a pot of
        // 1000 with a stack of 600 puts the 100% preset at 600.
        bb3Button.onClick.AddListener(() =>
        {
            Slider.value = Client.CurrentRule.BigBet * 3;
        });

        fiftyButton.onClick.AddListener(() =>
        {
            Slider.value = _game.Bank.Value / 2f;
        });

        hundredButton.onClick.AddListener(() =>
        {
            Slider.value = _game.Bank.Value;
        });

        allinButton.onClick.AddListener(() =>
        {
            Slider.value = max;
        });
        // Example: with Min 40 and a stack of 30 the flag is set, so the panel deactivates right
        // after setup. The dialog's action then requests the buy-money dialog with the currency
        // and wallet.
        playerHasNotMoney |= stack < min;
        Slider.minValue = min;
        Slider.maxValue = max;
        Slider.value = min;
        _maxBetRise = max;
        // Localize falls back to the given default strings when the From/To keys are missing.
        SliderSumHelper.text = Localize("From", "От ") + MoneyUtil.SimpleFormat(min, cur) + Localize("To", " до ") + MoneyUtil.SimpleFormat(max, cur);
        Sum.text = MoneyUtil.SimpleFormat(min, cur);

        if (playerHasNotMoney)
        {
            InfoDialog.Show("Mobile.Info.NotEnoughMoney", InfoDialog.EIcon.INFO,
            null,
            () =>
            {
                MessageSystemHelper.Send(Client.Instance, "BuyMoneyDialog", new Dictionary<string, object>() { { "Currency", cur }, { "Money", wallet } });
            });
            gameObject.SetActive(false);
        }
    }

    public void HidePanel()
    {
        gameObject.SetActive(false);
        if (_game == null)
        {
            // If no GameController was ever found, there are no game buttons to restore.
            return;
        }

        _game.SetActiveButtons(true);
    }

    public void ValueChangeCheck(TableInfo table)
    {
        // Shows the floored slider value in the table's currency.
        Sum.text = MoneyUtil.SimpleFormat(Mathf.FloorToInt(Slider.value), TableInfoHelper.Rule(table).Currency);
    }

    public void PlusClick()
    {
        // Example: a maximum of 500 gives steps of 50, and the Slider clamps at its bounds.
        Slider.value = Slider.value + _maxBetRise * 0.1f;
    }

    public void MinusClick()
    {
        Slider.value = Slider.value - _maxBetRise * 0.1f;
    }

    private void Start()
    {
        _game = FindObjectOfType<GameController>();
    }

    private void OnDestroy()
    {
        Slider.onValueChanged.RemoveAllListeners();
    }

    private string Localize(string key, string def = null)
    {
        return Localization.Get(key, def);
    }

    private void ChangeColor(string action)
    {
        // Any other action string keeps the previous colors and fill sprite.
        switch (action)
        {

            case "RAISE":
                ConfirmButton.GetComponent<Image>().color = raiseColor;
                bb3Button.GetComponent<Image>().color = raiseColor;
                fiftyButton.GetComponent<Image>().color = raiseColor;
                hundredButton.GetComponent<Image>().color = raiseColor;
                plusButton.GetComponent<Image>().color = raiseColor;
                minusButton.GetComponent<Image>().color = raiseColor;
                sliderFill.sprite = raiseSliderFill;
                break;
            case "BET_RAISE":
                ConfirmButton.GetComponent<Image>().color = betColor;
                bb3Button.GetComponent<Image>().color = betColor;
                fiftyButton.GetComponent<Image>().color = betColor;
                hundredButton.GetComponent<Image>().color = betColor;
                plusButton.GetComponent<Image>().color = betColor;
                minusButton.GetComponent<Image>().color = betColor;
                sliderFill.sprite = betSliderFill;
                break;
        }
    }

    //Рассчитываем какие кнопки оставить в зависимости от банка и стека
    private void ChooseAdvancedButtons(long bank, long stack)
    {
        // Presets are chosen by stack size. Up to 3 big bets shows only all-in; up to half the pot
        // adds 3BB; up to the full pot adds 50%; above the pot shows 3BB, 50% and 100% but hides
        // all-in. Example: BigBet 20, bank 400, stack 300 gives 300 > 60, 300 > 200 and 300 ≤ 400,
        // so 3BB, 50% and all-in appear.
        long bb3 = Client.CurrentRule.BigBet * 3;

        if (stack <= bb3)
        {
            bb3Button.gameObject.SetActive(false);
            fiftyButton.gameObject.SetActive(false);
            hundredButton.gameObject.SetActive(false);
            allinButton.gameObject.SetActive(true);
        }
        else if (stack > bb3 && stack <= bank / 2)
        {
            bb3Button.gameObject.SetActive(true);
            fiftyButton.gameObject.SetActive(false);
            hundredButton.gameObject.SetActive(false);
            allinButton.gameObject.SetActive(true);
        }
        else if (stack > bb3 && stack > bank / 2 && stack <= bank)
        {
            bb3Button.gameObject.SetActive(true);
            fiftyButton.gameObject.SetActive(true);
            hundredButton.gameObject.SetActive(false);
            allinButton.gameObject.SetActive(true);
        }
        else
        {
            bb3Button.gameObject.SetActive(true);
            fiftyButton.gameObject.SetActive(true);
            hundredButton.gameObject.SetActive(true);
            allinButton.gameObject.SetActive(false);
        }

    }

    private void ShowAdvancedButtons(bool canShow)
    {
        // Timer and slider positions change with the row's visibility: 540 and -172 when shown,
        // 480 and -284 when hidden.
        raiseButtonsPanel.gameObject.SetActive(canShow);
        if (canShow)
        {
            guiLogic.MoveTimer(540f);
            sliderPanel.anchoredPosition = new Vector3(sliderPanel.anchoredPosition.x, -172);
        }
        else
        {
            guiLogic.MoveTimer(480f);
            sliderPanel.anchoredPosition = new Vector3(sliderPanel.anchoredPosition.x, -284);
        }
    }




}
