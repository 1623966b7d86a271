/*
 * Offers VIP time for sale in three lengths. Once PurchasingService.Check calls back, Initialized
 * labels the week, two-week and month rows with a localized length and the store price, and wires
 * Buttons 0 to 2 to Buy with the matching product id. A "PromoteToVip" message shows the window
 * for the player in its data, or for the client's own player. An "OnInitializeFailed" message sets
 * a flag, never cleared in this class, that swaps the offer panels for the failure panel whenever
 * the window opens.
 */
using System;
using System.Collections.Generic;
using AssetsCore;
using Net.Protocol;
using UnityEngine;
using UnityEngine.UI;

public class PromoteToVip : Window
{
    public List<Button> Buttons;
    public List<Text> Bonuses;

    [SerializeField]
    private GameObject _failedPanel;

    [SerializeField]
    private GameObject _bonusesPanel;

    [SerializeField]
    private GameObject _bottomPanel;

    [SerializeField]
    private GameObject _promoPanel;

    [SerializeField]
    private Text _week;

    [SerializeField]
    private Text _twoWeek;

    [SerializeField]
    private Text _month;
    
    private Player _player;

    private bool _isFailed;

    const string WEEK = "vip_1week_googleplay";
    const string WEEK_2 = "vip_2week_googleplay";
    const string MONTH = "vip_month_googleplay";
    
    // Use this for initialization
    void Start()
    {
        MessageSystem.OnMessage += OnMessage;

        PurchasingService.Check(() =>
        {
            Initialized();
        });
    }

    private void Initialized()
    {
        // Only orders named with the "vip_" prefix are considered, and only the three ids below
        // get a row; others are skipped. Buttons must hold at least three entries.
        var orders = Singleton<GameFactory>.Instance.Orders.FindAll(it => it.Name.StartsWith("vip_"));

        foreach (var order in orders)
        {
            switch (order.Name)
            {
                case WEEK:
                    _week.text = Localization.Get("Mobile.Vip.SevenDays") + "    " + PurchasingService.Prices[order.Name].StringPrice;
                    // The listener captures this product id for Buy.
                    var id0 = order.Name;
                    Buttons[0].onClick.AddListener(() => Buy(id0));
                    break;
                case WEEK_2:
                    _twoWeek.text = Localization.Get("Mobile.Vip.FourteenDays") + "    " + PurchasingService.Prices[order.Name].StringPrice;
                    var id1 = order.Name;
                    Buttons[1].onClick.AddListener(() => Buy(id1));
                    break;
                case MONTH:
                    _month.text = Localization.Get("Mobile.Vip.ThreetyDays") + "    " + PurchasingService.Prices[order.Name].StringPrice;
                    var id2 = order.Name;
                    Buttons[2].onClick.AddListener(() => Buy(id2));
                    break;
            }
        }
    }

    void OnDestroy()
    {
        MessageSystem.OnMessage -= OnMessage;
    }

    void OnMessage(string id)
    {
        if (id != "PromoteToVip" && id != "OnInitializeFailed")
            return;

        if (id == "OnInitializeFailed")
        {
            _isFailed = true;
            return;
        }
        // Falls back to the client's own player when the message carries no Player.
        _player = AssetsCore.MessageSystem.Data as Player;
        if (_player == null)
        {
            _player = Client.Player;
        }
        _bonusesPanel.SetActive(!_isFailed);
        _bottomPanel.SetActive(!_isFailed);
        _promoPanel.SetActive(!_isFailed);
        _failedPanel.SetActive(_isFailed);
        Show();
    }

    private void Buy(string id)
    {
        // Gets the shared service, creating it if needed, and starts the purchase of the given
        // product id.
        PurchasingService service = Singleton<PurchasingService>.GetOrCreateInstance();
        service.Buy(id);
    }
}
