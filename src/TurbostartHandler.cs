/*
 * Fills and opens a purchase offer window, choosing one of two product pairs from the player's
 * Abtest value and one product of the pair from the wardrobe gender. ShowFromMain limits automatic
 * showings through a PlayerPrefs counter and a per-session flag, while Show opens the window
 * without those checks. A failure message received before showing switches the window to its
 * failure panel until it is hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AssetsCore;
using Net.Protocol;
using UnityEngine.Purchasing;

public class TurbostartHandler : Window
{
  [SerializeField] private Text _chipsText;
  [SerializeField] private Text _goldText;
  [SerializeField] private Text _vipText;
  [SerializeField] private Text _levelText;
  [SerializeField] private Text _shirtText;
  [SerializeField] private Text _oldPriceText;
  [SerializeField] private Text _newPriceText;
  [SerializeField] private Button _buyButton;
  [SerializeField] private Image _shirtImage;

  [SerializeField] private Sprite _womanShirt;
  [SerializeField] private Sprite _manShirt;

  [SerializeField] private GameObject _failedPanel;
  [SerializeField] private GameObject _bonusesPanel;
  [SerializeField] private GameObject _buyButtonPanel;

  private bool _isFailed;

  private const string MAN_A = "turbostart_1m_1_googleplay";
  private const string MAN_B = "turbostart_2m_1_googleplay";
  private const string WOMAN_A = "turbostart_1w_1_googleplay";
  private const string WOMAN_B = "turbostart_2w_1_googleplay";

  public static bool canShowInCurrentSession = false;

  public static void Show()
  {
    Util.FindObjectOfType<TurbostartHandler>(n => n.ShowWindow());
  }

  /// <summary>
  /// After two counted showings this returns early. An absent key becomes 1 on the first call and 2
  /// on the second, and the third call stops at the check.
  /// </summary>
  public static void ShowFromMain()
  {
      if (!canShowInCurrentSession) return;
      if (PlayerPrefs.HasKey("TurboStartCount") && PlayerPrefs.GetInt("TurboStartCount")>=2) return;

      Util.FindObjectOfType<TurbostartHandler>(n => n.ShowWindow());
      if (!PlayerPrefs.HasKey("TurboStartCount"))
          PlayerPrefs.SetInt("TurboStartCount", 1);
      else
          PlayerPrefs.SetInt("TurboStartCount", PlayerPrefs.GetInt("TurboStartCount") + 1);
      canShowInCurrentSession = false;
      if (PlayerPrefs.HasKey("ShowTirbostartOnStart"))
          PlayerPrefs.SetInt("ShowTirbostartOnStart",0);
  }

  private void Start()
  {
    // Hiding clears the failure state, so the next showing starts with the offer panels.
    OnHide.AddListener(() => _isFailed = false);
    MessageSystem.OnMessage += OnMessage;
  }

  private void OnDestroy()
  {
    MessageSystem.OnMessage -= OnMessage;
  }

  private void OnMessage(string msg)
  {
    if (msg == "OnInitializeFailed")
      _isFailed = true;
  }

  /// <summary>
  /// Abtest above 1 selects pair B, otherwise pair A. With no player the choice stays '0' and no
  /// product data is filled, but the window still opens.
  /// </summary>
  private void ShowWindow()
  {
    var abtest = '0';
    if (Client.Player != null)
    {
      abtest = Client.Player.Abtest > 1 ? 'B' : 'A';
    }

    switch (abtest)
    {
      case 'A':
        PurchasingService.Check(() => FillData(MAN_A, WOMAN_A));
        break;
      case 'B':
        PurchasingService.Check(() => FillData(MAN_B, WOMAN_B));
        break;
    }

    _failedPanel.SetActive(_isFailed);
    _bonusesPanel.SetActive(!_isFailed);
    _buyButtonPanel.SetActive(!_isFailed);
    base.Show();
  }

  private void FillData(string man, string woman)
  {
    // Gender 1 selects the man sprite and product; any other value selects the woman ones.
    _shirtImage.sprite = Client.Wardrobe.Body.Gender == 1 ? _manShirt : _womanShirt;

    var id = Client.Wardrobe.Body.Gender == 1 ? man : woman;

    foreach (var order in Singleton<GameFactory>.Instance.Orders)
    {
      if(order.Name != id)
        continue;
      
      if (PurchasingService.Prices.ContainsKey(order.Name))
      {
        // The old price is the decimal price divided by 0.2, which is five times it; a price of
        // 2.00 shows 10.
        float oldPrice = (float) PurchasingService.Prices[order.Name].DecimalPrice / 0.2f;
        _oldPriceText.text = oldPrice.ToString();
        _newPriceText.text = PurchasingService.Prices[order.Name].StringPrice;

        // Listeners are cleared first so that repeated showings do not stack purchase handlers on
        // the button.
        _buyButton.onClick.RemoveAllListeners();
        var localId = order.Name;
        _buyButton.onClick.AddListener(() => Singleton<PurchasingService>.GetOrCreateInstance().Buy(localId));
      }
      
      // Element types not listed below leave their texts unchanged.
      foreach (var element in order.Elements)
      {
        switch (element.Type)
        {
          case "add_gold":
            _goldText.text = element.Text;
            break;
          case "add_chips":
            _chipsText.text = element.Text;
            break;
          case "add_vip":
            _vipText.text = element.Text;
            break;
          case "set_level":
            _levelText.text = element.Text;
            break;
          case "add_clothes_1":
            _shirtText.text = element.Text;
            break;
        }
      }
    }
  }
}
