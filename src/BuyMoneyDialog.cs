/*
 * Shows the store window, with a gold tab and a chips tab that each hold one panel per purchasable
 * wallet order. The pages are built only when the localization changes: that handler waits for the
 * purchasing check, rebuilds both pages from the factory orders and then selects the gold tab.
 * DisplayPage picks the tab that matches the current rule's currency, and the tab buttons switch
 * pages by hand. A purchasing-init failure message shows the not-found text and locks both tabs
 * until the next rebuild unlocks them.
 */
using System.Collections.Generic;
using AssetsCore;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно покупки голды и фишек
/// </summary>
public class BuyMoneyDialog : Window
{
    public Button GoldButton;
    public Button ChipsButton;

    public GameObject ChipsPage;
    public GameObject GoldPage;

    /// <summary>
    /// Icons for the panels in sort order: the first panel takes the first sprite, and panels
    /// beyond the list's length reuse its last sprite.
    /// </summary>
    public List<Sprite> Chips;
    public List<Sprite> Gold;

    public Color ActiveColor = Color.white;
    /// <summary>
    /// Label color for the unselected tab; Switch gives it to both labels before recoloring the
    /// chosen one with ActiveColor.
    /// </summary>
    public Color PassiveColor = new Color32(129, 137, 156, 255);

    /// <summary>
    /// Shown by OnMessage when purchasing fails to initialize, and hidden again at the start of
    /// each Init.
    /// </summary>
    [SerializeField]
    private Text _notFound;

    private enum Page
    {
        Gold,
        Chips
    }

    /// <summary>
    /// Отображет нужную вкладку относительно текущей игровой валюты
    /// Если игра просят показать фишки, то откроется страница с фишками, если голды то голдами
    /// </summary>
    public void DisplayPage()
    {
        Debug.Log("DisplayPage");
        // Without a current rule there is no currency to match, so the tab stays as it is; a
        // currency other than Chip or Gold also leaves it unchanged.
        if (Client.CurrentRule == null)
        {
            return;
        }

        switch (Client.CurrentRule.Currency)
        {
            case Net.Protocol.GameCurrency.Chip:
                Switch(Page.Chips);
                break;
            case Net.Protocol.GameCurrency.Gold:
                Switch(Page.Gold);
                break;
        }
    }

    public void Start()
    {
        GoldButton.onClick.AddListener(() => Switch(Page.Gold));
        ChipsButton.onClick.AddListener((() => Switch(Page.Chips)));
        // Both static events are released in OnDestroy, so a destroyed dialog is not called back.
        Localization.OnChanged += UpdateLocalization;
        MessageSystem.OnMessage += OnMessage;
    }


    private void OnDestroy()
    {
        Localization.OnChanged -= UpdateLocalization;
        MessageSystem.OnMessage -= OnMessage;
    }

    private void UpdateLocalization()
    {
        Debug.Log("UpdateLocalization");
        // Both pages are rebuilt inside the purchasing check's callback, so the price lookups in
        // Init use whatever prices the service holds by then; the gold tab is then selected by
        // default.
        PurchasingService.Check(() =>
        {
            Init(ChipsPage, "chips");
            Init(GoldPage, "gold");
            Switch(Page.Gold);
        });
    }

    protected override void DoShow()
    {
        // Sends an analytics event each time the dialog opens.
        AppsFlyer.trackEvent("BuyDialog", "Show");
    }

    /// <summary>
    /// Инциализация стопов с предметами
    /// </summary>
    private void Init(GameObject page, string type)
    {
        Debug.Log("Init Start");

        // Undoes what OnMessage set, so a rebuild clears an earlier failure state.
        _notFound.gameObject.SetActive(false);
        ChipsButton.interactable = true;
        GoldButton.interactable = true;

        // Clears panels from an earlier build, since this runs again on every localization change.
        page.GetComponent<ScrollRect>().content.DestroyChilds();

        // Keeps only orders whose Section is "wallet_gold" or "wallet_chips" for the given type
        // and whose Price is not empty.
        var list = Singleton<GameFactory>.Instance.Orders.FindAll(it => it.Section == "wallet_" + type && !string.IsNullOrEmpty(it.Price));

        var sprites = type == "gold" ? Gold : Chips;

        string add_type = type == "gold" ? "add_gold" : "add_chips";

        var prefab = page.transform.Find("Prefab");
        var content = page.transform.FindDeepChild("Content");
        // Ascending by Position, so a lower Position appears first; equal positions compare as 0.
        list.Sort((a, b) =>
        {
            if (a.Position < b.Position)
            {
                return -1;
            }

            if (a.Position > b.Position)
            {
                return 1;
            }

            return 0;
        });

        int i = 0;
        foreach (var order in list)
        {
            // The prefab is switched off at the end of the first build, so clones made in later
            // builds start inactive and must be switched on here.
            var panel = Instantiate(prefab.gameObject, content.transform);
            panel.transform.SetParent(content.transform);
            panel.transform.localScale = Vector3.one;
            panel.SetActive(true);

            // The element of type add_gold or add_chips holds the amount shown as the quantity.
            var add = order.Elements.Find(it => it.Type == add_type);

            // Gold amounts are shown divided by 100, so a Value of 25000 shows as 250; chip
            // amounts are shown as they are.
            panel.transform.Find("Quantity").GetComponent<Text>().text = type == "gold"
                ? (add.Value/100).FormatNumber()
                : add.Value.FormatNumber();

            // Clamps the sprite index: with 3 sprites, the fourth and every later panel use
            // sprites[2].
            if (i >= sprites.Count)
            {
                i = sprites.Count - 1;
            }

            var sprite = sprites[i];
            var chipsSprite = panel.transform.Find("Chips").GetComponent<Image>();
            // Sizes the icon's RectTransform to the sprite's own pixel size.
            chipsSprite.GetComponent<RectTransform>().sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            chipsSprite.sprite = sprite;
            i++;

            var vip = panel.transform.FindDeepChild("VIP_days");

            // Orders without an add_vip element hide the whole VIP block, the parent of VIP_days.
            if (order.Elements.Find(it => it.Type == "add_vip") != null)
            {
                var text = order.Elements.Find(it => it.Type == "add_vip").Text;
                vip.GetComponent<Text>().text = text;
            }
            else
            {
                vip.parent.gameObject.SetActive(false);
            }


            panel.transform.FindDeepChild("PriceInfoText").GetComponent<Text>().text = order.Message;
            // The price info panel is shown only when the order's Message differs from the empty
            // string.
            panel.transform.FindDeepChild("PriceInfoPanel").gameObject.SetActive(order.Message != string.Empty);

            // A local copy for the click handler, so each panel's handler keeps its own order.
            var order1 = order;
            panel.GetComponent<Button>().onClick.AddListener(() =>
            {
                AppsFlyer.trackEvent("BuyDialogClick", order1.Name);
                Singleton<PurchasingService>.GetOrCreateInstance().Buy(order1.Name);
            });


            // The price label is filled only when the purchasing service has a price for this
            // order's name; otherwise the prefab's text stays.
            if (PurchasingService.Prices.ContainsKey(order.Name))
            {
                panel.transform.FindDeepChild("Price").GetComponent<Text>().text = PurchasingService.Prices[order.Name].StringPrice;
            }
        }

        // Hides the template so it does not show as a panel of its own.
        prefab.gameObject.SetActive(false);
        Debug.Log("Init End");
    }

    private void Switch(Page page)
    {
        Debug.Log("Switch");
        // Both tabs are reset to passive and hidden first, so exactly one is active after the
        // switch.
        Deactivate(GoldButton);
        Deactivate(ChipsButton);

        GoldPage.SetActive(false);
        ChipsPage.SetActive(false);

        switch (page)
        {
            case Page.Gold:
                Activate(GoldButton);
                GoldPage.SetActive(true);
                break;
            case Page.Chips:
                Activate(ChipsButton);
                ChipsPage.SetActive(true);
                break;
        }
    }

    private void Activate(Button button)
    {
        // Recolors the first Text component found under the button.
        button.GetComponentInChildren<Text>().color = ActiveColor;
    }

    private void Deactivate(Button button)
    {
        button.GetComponentInChildren<Text>().color = PassiveColor;
    }

    /// <summary>
    /// При ошибке инициализации покупок выводит сообщение для игрока и блокирует вкладки
    /// </summary>
    private void OnMessage(string msg)
    {
        // Only the OnInitializeFailed message is acted on; the tabs stay locked until Init runs
        // again.
        if (msg != "OnInitializeFailed")
        {
            return;
        }
        _notFound.gameObject.SetActive(true);
        ChipsButton.interactable = false;
        GoldButton.interactable = false;
    }
}
