/*
 * Builds a shop menu page of group buttons for the page that ShopHandler currently shows, and
 * moves between this page and item sub-pages. Awake reads ShopHandler.instance.currentPage and
 * sets a title for the page. It then creates one button under _content for each group it keeps,
 * and each button opens ShowItemsPage with that group's id. ShowItemsPage spawns a ShopItemsPage
 * that points back to this object and hides this page. Back shows the main panel again and
 * destroys this page. ChangeIcon later swaps icons on the buttons already built, so it depends on
 * Awake's button order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;
public class ShopGroupsPage : MonoBehaviour {
    /// <summary>
    /// Copied onto every ShopItemsPage that ShowItemsPage creates.
    /// </summary>
    public bool ShowNotAvailableForTestOnly;
    [SerializeField] private Canvas _canvas;
    [SerializeField] private GameObject _subPagePrefab;
    [SerializeField] private GameObject _buttonPrefab;
    [SerializeField] private GameObject _mainPanel;
    [SerializeField] private Transform _content;
    [SerializeField] private Text _title;
    [SerializeField] private GameObject _backButton;

    /// <summary>
    /// Assigned only at the end of Awake, and Back reads it, so Back must not run before Awake has
    /// finished.
    /// </summary>
    private ShopHandler _shopHandler;

    public void Back() {
        // Only leaving the Emotions page calls ShowScene(true) on the handler; other pages just
        // close.
        if (_shopHandler.currentPage.id == "Emotions") {
            _shopHandler.ShowScene(true);
        }
        // Hiding takes effect at once, while Destroy only removes the object later in the frame.
        gameObject.SetActive(false);
        _mainPanel.SetActive(true);
        Destroy(gameObject);
    }

    public void ShowItemsPage(string id) {
        // Each call makes a new sub-page under the canvas. This page is only deactivated, so the
        // sub-page can reactivate it through parentPage.
        var page = Instantiate(_subPagePrefab, _canvas.transform);
        page.GetComponent<ShopItemsPage>().parentPage = gameObject;
        page.GetComponent<ShopItemsPage>().id = id;
        page.GetComponent<ShopItemsPage>().ShowNotAvailableForTestOnly = ShowNotAvailableForTestOnly;
        page.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Acts only for Female; any other value leaves the icons as they are and does not restore
    /// manIcon.
    /// </summary>
    public void ChangeIcon(MGenderType gender) {
        if (gender==MGenderType.Female) {
            // The first child of _content is not a group button, so buttons start at child 1 in
            // group order. On the Appearance page a female avatar has no Beards button, so that
            // group takes no child.
            int child = 1;
            for (int i = 0; i < ShopHandler.instance.currentPage.groups.Length; i++ ) {
                // This skip rule matches the one in Awake, so child indices stay in step with the
                // buttons. For example, with groups [Hair, Beards, Eyes] and a female body, Hair
                // uses child 1 and Eyes uses child 2.
                if (ShopHandler.instance.currentPage.id == "Appearance" && ShopHandler.instance.currentPage.groups[i].groupId == "Beards" && Client.Wardrobe.Body.Gender == (int)MGenderType.Female) continue;
                Image img = _content.transform.GetChild(child++).transform.FindDeepChild("GroupImage")
                    .GetComponent<Image>();
                img.sprite = ShopHandler.instance.currentPage.groups[i].womanIcon;
                img.SetNativeSize();
            }
        }
    }

    private void Awake() {
        // The page id selects both the title source and the label source. An unmatched id builds
        // nothing, but _shopHandler is still looked up.
        switch(ShopHandler.instance.currentPage.id) {
            case "Appearance":
                // Uses the translation of the first key that starts with this prefix. The
                // "[ffd800]" and "[-]" markup tokens are removed before the text is title-cased.
                string keyAppearance = LocalizationUtil.Tr(Localization.Keys.Find(it => it.StartsWith("TopPanel.MakeUp_Btn_Lb")));
                keyAppearance = keyAppearance.Replace("[ffd800]", string.Empty);
                keyAppearance = keyAppearance.Replace("[-]", string.Empty);
                _title.text = keyAppearance.ToTitleCase();
                foreach (var g in ShopHandler.instance.currentPage.groups) {
                    // A female body gets no Beards button.
                    if (g.groupId == "Beards" && Client.Wardrobe.Body.Gender == (int)MGenderType.Female) continue;
                    var nItem = Instantiate(_buttonPrefab, _content);
                    nItem.SetActive(true);
                    Button button = nItem.GetComponent<Button>();
                    Image imageWear = button.transform.FindDeepChild("GroupImage").GetComponent<Image>();
                    // The icon follows the wardrobe's current gender. ChangeIcon can later swap
                    // these icons for the female ones.
                    if (Client.Wardrobe.Body.Gender == (int)MGenderType.Female) {
                        imageWear.sprite = g.womanIcon;
                        imageWear.SetNativeSize();
                    }
                    else {
                        imageWear.sprite = g.manIcon;
                        imageWear.SetNativeSize();
                    }
                    // Each listener captures its own group's id, so every button opens its own
                    // group.
                    string groupId = g.groupId;
                    button.onClick.AddListener((() => {
                        ShowItemsPage(groupId);
                    }));
                    // The label is the display name of the GameFactory item group whose Unique
                    // matches this group id and whose gender matches the body.
                    button.GetComponentInChildren<Text>().text = Singleton<GameFactory>.Instance.ItemGroups
                        .Find(n => n.Unique == g.groupId && (int)n.Gender == Client.Wardrobe.Body.Gender).DisplayName.ToTitleCase();
                }
                break;
            // Same as Appearance but with no Beards skip, so every group gets a button.
            case "Clothing":
                string keyClothing = LocalizationUtil.Tr(Localization.Keys.Find(it => it.StartsWith("TopPanel.Shop_Btn_Lb")));
                keyClothing = keyClothing.Replace("[ffd800]", string.Empty);
                keyClothing = keyClothing.Replace("[-]", string.Empty);
                _title.text = keyClothing.ToTitleCase();
                foreach (var g in ShopHandler.instance.currentPage.groups) {
                    var nItem = Instantiate(_buttonPrefab, _content);
                    nItem.SetActive(true);
                    Button button = nItem.GetComponent<Button>();
                    Image imageWear = button.transform.FindDeepChild("GroupImage").GetComponent<Image>();
                    if (Client.Wardrobe.Body.Gender == (int)MGenderType.Female) {
                        imageWear.sprite = g.womanIcon;
                        imageWear.SetNativeSize();
                    }
                    else {
                        imageWear.sprite = g.manIcon;
                        imageWear.SetNativeSize();
                    }
                    string groupId = g.groupId;
                    button.onClick.AddListener((() => {
                        ShowItemsPage(groupId);
                    }));
                    button.GetComponentInChildren<Text>().text = Singleton<GameFactory>.Instance.ItemGroups
                        .Find(n => n.Unique == g.groupId && (int)n.Gender == Client.Wardrobe.Body.Gender).DisplayName.ToTitleCase();
                }
                break;
            case "Emotions":
                // Emotions uses its own title key. Its button labels come from localization rather
                // than GameFactory.
                string keyEmotions = LocalizationUtil.Tr(Localization.Keys.Find(it => it.StartsWith("TopPanel.EmotionShop_Btn_Lb")));
                keyEmotions = keyEmotions.Replace("[ffd800]", string.Empty);
                keyEmotions = keyEmotions.Replace("[-]", string.Empty);
                _title.text = keyEmotions.ToTitleCase();
                foreach (var g in ShopHandler.instance.currentPage.groups) {
                    var nItem = Instantiate(_buttonPrefab, _content);
                    nItem.SetActive(true);
                    Button button = nItem.GetComponent<Button>();
                    Image imageWear = button.transform.FindDeepChild("GroupImage").GetComponent<Image>();
                    if (Client.Wardrobe.Body.Gender == (int)MGenderType.Female) {
                        imageWear.sprite = g.womanIcon;
                        imageWear.SetNativeSize();
                    }
                    else {
                        imageWear.sprite = g.manIcon;
                        imageWear.SetNativeSize();
                    }
                    string groupId = g.groupId;
                    button.onClick.AddListener((() => {
                        ShowItemsPage(groupId);
                    }));
                    // The label key is found by the prefix "ShopEmotions." + groupId +
                    // "Group_Btn".
                    button.GetComponentInChildren<Text>().text = LocalizationUtil.Tr(Localization.Keys.Find(s => s.StartsWith("ShopEmotions." + g.groupId + "Group_Btn"))).ToTitleCase();
                }
                break;
            case "CreateCharacter":
                // Character creation hides the back button, moves the title to x = 60 and makes
                // the title button non-interactive.
                _title.text = Localization.Get("Mobile.Shop.Create");
                _backButton.SetActive(false);
                Vector2 coord = _title.rectTransform.anchoredPosition;
                coord.x = 60;
                _title.rectTransform.anchoredPosition = coord;
                _title.GetComponent<Button>().interactable = false;
                foreach(var g in ShopHandler.instance.currentPage.groups) {
                    var nItem = Instantiate(_buttonPrefab, _content);
                    nItem.SetActive(true);
                    Button button = nItem.GetComponent<Button>();
                    Image imageWear = button.transform.FindDeepChild("GroupImage").GetComponent<Image>();
                    // Always uses manIcon, whatever the body's gender.
                    imageWear.sprite = g.manIcon;
                    imageWear.SetNativeSize();
                    string groupId = g.groupId;
                    button.onClick.AddListener((() => {
                        ShowItemsPage(groupId);
                    }));
                    // The label key is found by the prefix "ShopQuick." + groupId + "_Lb".
                    button.GetComponentInChildren<Text>().text = LocalizationUtil.Tr(Localization.Keys.Find(s => s.StartsWith("ShopQuick."+g.groupId+"_Lb"))).ToTitleCase();
                }
                break;
            default:
                break;
        }
        // Runs after the switch for every page id; Back needs this reference.
        _shopHandler = FindObjectOfType<ShopHandler>();
    }
}
