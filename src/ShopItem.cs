/*
 * Fills one shop tile from an MShopItem and handles its buy and undress buttons. Set must run
 * first: it stores Model, lays out labels, the price icon and button state, and then hands gear to
 * SetGear for the worn frame and undress rules. Buy and UnDress act on Model and report back to
 * the scene's ShopItemsPage, which reselects tiles or redresses the character. That page also
 * reads isActive and canUndress when it refreshes its buttons.
 */
using Net.Protocol;
using Unity.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public Sprite RfpSprite;
    public Sprite GoldSprite;
    public Sprite ChipsSprite;
    public Image PriceIcon;

    public Text Level;
    public Text Price;
    public Text LevelLabel;
    public Text PriceLabel;

    public Button BuyButton;
    public Button UndressButton;
    public GameObject Frame;

    /// <summary>
    /// Searches the scene on every read and returns whichever active ShopItemsPage it finds first,
    /// so the tile has no fixed link to one page.
    /// </summary>
    internal ShopItemsPage ShopPage
    {
        get { return FindObjectOfType<ShopItemsPage>(); }
    }

    public bool canUndress;

    public bool isActive;

    internal MShopItem Model;

    internal void Set(MShopItem model)
    {
        Model = model;
        gameObject.Child("Name").GetComponent<Text>().text = Model.Name;
        Level.text = Model.Level.ToString();
        Price.text = MoneyUtil.SimpleFormat(Model.Price, Model.Currency);

        // Level and price details are hidden both during character creation and once the item is
        // owned.
        Level.gameObject.SetActive(!ShopHandler.CreateCharacter && !model.Bought);
        Price.gameObject.SetActive(!ShopHandler.CreateCharacter && !model.Bought);
        LevelLabel.gameObject.SetActive(!ShopHandler.CreateCharacter && !model.Bought);
        PriceLabel.gameObject.SetActive(!ShopHandler.CreateCharacter && !model.Bought);
        PriceIcon.gameObject.SetActive(!ShopHandler.CreateCharacter && !model.Bought);

        BuyButton.onClick.AddListener(() =>
        {
            Buy();
            AudioManager.instance.PlaySfx(null, "Interface_shop_buy");
        });

        // Gear never shows the Buy button here. Owned non-gear shows a disabled "Bought" caption.
        // Unowned items stay hidden until ShopItemsPage.ItemClick selects them.
        if (Model is MGear)
        {
            BuyButton.gameObject.SetActive(false);
        }
        else if (Model.Bought)
        {
            BuyButton.GetComponentInChildren<Text>().text = Localization.Get("Mobile.Shop.Bought");
            BuyButton.interactable = false;
        }
        else
        {
            BuyButton.gameObject.SetActive(false);
        }
        // Chip and Gold set a tint on the icon, while Rfp keeps whatever colour the icon already
        // has.
        switch (Model.Currency)
        {
            case GameCurrency.Chip:
                PriceIcon.sprite = ChipsSprite;
                PriceIcon.color = new Color32(238, 52, 57, 255);
                break;

            case GameCurrency.Gold:
                PriceIcon.sprite = GoldSprite;
                PriceIcon.color = new Color32(255, 215, 0, 255);
                break;

            case GameCurrency.Rfp:
                PriceIcon.sprite = RfpSprite;
                break;
        }

        gameObject.Child("Image").GetComponent<Image>().sprite = model.Sprite();
        if (model is MGear)
        {
            SetGear((MGear)model);
        }
    }

    private void SetGear(MGear gear)
    {
        if (ShopHandler.CreateCharacter)
        {
            Frame.gameObject.SetActive(gear.IsWear);
            isActive = gear.IsWear;
        }
        else
        {
            // Worn items on these five pages get a frame but never an undress button; worn items
            // on other pages also get the UnDress listener.
            if (ShopPage.id == "Heads" ||
                ShopPage.id == "Hairs" ||
                    ShopPage.id == "Shirts" ||
                        ShopPage.id == "Pants" ||
                            ShopPage.id == "Footwear")
            {
                Frame.gameObject.SetActive(gear.IsWear);
                isActive = gear.IsWear;
                canUndress = false;
            }
            else
            {
                Frame.gameObject.SetActive(gear.IsWear);
                isActive = gear.IsWear;
                canUndress = true;
                UndressButton.gameObject.SetActive(gear.IsWear);

                UndressButton.onClick.AddListener(UnDress);
            }
        }
    }

    private void Buy()
    {
        // A failed purchase returns before any UI change, so the price stays visible and the item
        // can be tried again.
        if (!Model.Buy())
        {
            return;
        }

        if (Model is MGear)
        {
            BuyButton.gameObject.SetActive(false);
        }
        else
        {
            BuyButton.GetComponentInChildren<Text>().text = Localization.Get("Mobile.Shop.Bought");
            BuyButton.interactable = false;
        }

        Level.gameObject.SetActive(false);
        Price.gameObject.SetActive(false);
        PriceIcon.gameObject.SetActive(false);
        LevelLabel.gameObject.SetActive(false);
        PriceLabel.gameObject.SetActive(false);
        // Selecting the tile after purchase lets the page dress or preview it like any other
        // click.
        ShopPage.ItemClick(gameObject);
    }

    /// <summary>
    /// Passes the worn gear to ShopPage.Dress, then RefreshButtons recomputes every frame and
    /// undress button from IsWear.
    /// </summary>
    private void UnDress()
    {
        isActive = false;
        ShopPage.colorPanel.SetActive(false);
        ShopPage.Dress(Model as MGear);
        ShopPage.RefreshButtons();
    }
}
