/*
 * Shows one group of shop goods, either emotions, character-creation starter gear or ordinary
 * gear, and drives the wardrobe preview while the player browses it. Awake reads the open page id
 * from ShopHandler, sets the title and builds one ShopItem per entry returned by GetItems. A click
 * goes through ItemClick, which reselects tiles and then dresses, previews or plays an emotion;
 * for gear it also opens the colour panel through ChangeColor. Palette clicks preview the colour
 * on a cloned body and store it through ApplyColor, with _changeGear, _selectChannel, _selectColor
 * and _tempChannels carrying the choice between those calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Net.Protocol;
using Unity.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Item = Net.Protocol.Item;

/// <summary>
/// Sends a "ShowProfile" message for the local player through MessageSystemHelper, with this object
/// as sender.
/// </summary>
public class ShowProfileAction : MonoBehaviour
{
    public void Activate()
    {
        MessageSystemHelper.Send(gameObject, "ShowProfile", Client.Player);
    }
}

public class ShopItemsPage : MonoBehaviour
{
    public GameObject parentPage { get; set; }
    /// <summary>
    /// Group key. It is matched against gear groups, against emotion groups after lower-casing, or
    /// against the creation slot names Head, Hair, Top and Bottom.
    /// </summary>
    public string id { get; set; }
    public GameObject colorPanel;

    [SerializeField]
    private GameObject _colorPrefab;

    [SerializeField]
    private Transform _colorContent;

    [SerializeField]
    private RectTransform _chanelBG;

    [SerializeField]
    private List<GameObject> _channels;

    [SerializeField]
    private Text _title;

    [SerializeField]
    private GameObject _elementPrefab;

    [SerializeField]
    private Transform _content;

    public bool ShowNotAvailableForTestOnly;

    /// <summary>
    /// Repeating emotion replay started by PlayEmotion; it is disposed before a new one starts and
    /// when the page is disabled.
    /// </summary>
    internal IDisposable EmotionTask;

    /// <summary>
    /// Gear whose colours the panel edits; ChangeColor sets it only when the gear has at least one
    /// channel.
    /// </summary>
    private MGear _changeGear;

    private int _selectChannel;

    private sbyte _selectColor;

    private sbyte _startColor;

    /// <summary>
    /// Ownership of the last unworn gear clicked; while true, ReloadPlayer keeps the current body.
    /// </summary>
    private bool _isBought;

    /// <summary>
    /// Gear group name that creation mode filters on, mapped from id in Awake.
    /// </summary>
    private string _createCharId;

    /// <summary>
    /// Working copy of each channel's colour for the gear in the colour panel; its five slots match
    /// the five positions ChanelClick handles.
    /// </summary>
    private readonly List<sbyte> _tempChannels = new List<sbyte> { 0, 0, 0, 0, 0 };

    private readonly List<sbyte> _tempChannels2 = new List<sbyte> { 0, 0, 0, 0, 0 };

    /// <summary>
    /// Reshows the parent page and hides the colour panel, and then the page object destroys
    /// itself.
    /// </summary>
    public void Back()
    {
        gameObject.SetActive(false);
        parentPage.SetActive(true);
        colorPanel.SetActive(false);
        Destroy(gameObject);
    }

    public void ItemClick(GameObject obj)
    {
        var item = obj.GetComponent<ShopItem>();

        // Every tile is cleared first so only the clicked one ends up framed; owned emotions keep
        // their disabled "Bought" button visible.
        foreach (var shopItem in _content.GetComponentsInChildren<ShopItem>())
        {
            shopItem.isActive = false;
            shopItem.Frame.SetActive(false);
            shopItem.BuyButton.gameObject.SetActive(false);
            shopItem.UndressButton.gameObject.SetActive(false);
            if (shopItem.Model is MEmotion && shopItem.Model.Bought)
            {
                shopItem.BuyButton.gameObject.SetActive(true);
            }
        }

        item.Frame.SetActive(true);
        item.isActive = true;

        var model = obj.GetComponent<ShopItem>().Model;

        if (model is MGear)
        {
            // Only unowned gear outside character creation shows its Buy button.
            item.BuyButton.gameObject.SetActive(!model.Bought && !ShopHandler.CreateCharacter);
            // Clicking worn gear opens its colours and, outside character creation, calls
            // Dress(null) to resend the current outfit unchanged.
            if (((MGear)model).IsWear)
            {
                ChangeColor(model as MGear);
                item.UndressButton.gameObject.SetActive(item.canUndress);

                if (id == "Tattoos" || id == "Beards")
                {
                    RefreshButtons();
                }

                if (!ShopHandler.CreateCharacter)
                    Dress(null);
                return;
            }
            else
            {
                _isBought = model.Bought;
                // Creation-mode picks and owned gear are really dressed and sent. Unowned gear is
                // only loaded onto the preview through ReloadBody and is not sent from here.
                if (ShopHandler.CreateCharacter)
                {
                    Dress(model as MGear);
                }
                else if (model.Bought)
                {
                    Dress(model as MGear);
                    item.UndressButton.gameObject.SetActive(item.canUndress);

                    if (id == "Tattoos" || id == "Beards")
                    {
                        RefreshButtons();
                    }
                }
                else
                {
                    ShopHandler.instance.ReloadBody(model as MGear);
                }

                ChangeColor(model as MGear);
            }
        }
        else
        {
            item.BuyButton.gameObject.SetActive(true);
            PlayEmotion(model as MEmotion);
        }

        // For gear with channels, ChangeColor has already reset _selectChannel to 0, so the
        // highlight returns to the first channel; emotions keep the last one.
        ChanelClick(_selectChannel);
    }

    /// <summary>
    /// Resends the current outfit through Dress(null), except when the last unworn gear clicked was
    /// owned, during creation, or on the Emotions page.
    /// </summary>
    public void ReloadPlayer()
    {
        if (_isBought)
        {
            return;
        }
        if (!ShopHandler.CreateCharacter && ShopHandler.instance.currentPage.id != "Emotions")
        {
            Dress(null);
        }
    }

    /// <summary>
    /// Recomputes every tile's frame and undress button from IsWear, casting each tile's Model to
    /// MGear.
    /// </summary>
    public void RefreshButtons()
    {
        foreach (var shopItem in _content.GetComponentsInChildren<ShopItem>())
        {
            shopItem.Frame.SetActive(((MGear)shopItem.Model).IsWear);
            shopItem.UndressButton.gameObject.SetActive(((MGear)shopItem.Model).IsWear && shopItem.canUndress);
        }
    }

    /// <summary>
    /// Moves the highlight bar 112 units per channel from x 148; for example, channel 3 lands at
    /// 484. Values outside 0 to 4 leave it where it is.
    /// </summary>
    public void ChanelClick(int channel)
    {
        switch (channel)
        {
            case 0:
                _chanelBG.anchoredPosition = new Vector2(148, 30);
                break;

            case 1:
                _chanelBG.anchoredPosition = new Vector2(260, 30);
                break;

            case 2:
                _chanelBG.anchoredPosition = new Vector2(372, 30);
                break;

            case 3:
                _chanelBG.anchoredPosition = new Vector2(484, 30);
                break;

            case 4:
                _chanelBG.anchoredPosition = new Vector2(596, 30);
                break;
        }
    }

    /// <summary>
    /// Owned gear gets the colour written into its item, and the whole body list is then sent.
    /// Unowned gear only changes locally, and nothing is sent.
    /// </summary>
    public void ApplyColor()
    {
        if (_changeGear != null && _changeGear.Bought)
        {
            // In creation mode the matching ShopHandler slot gets the colour as well.
            if (ShopHandler.CreateCharacter)
            {
                switch (id)
                {
                    case "Hair":
                        ShopHandler.instance.hair.Channels[_selectChannel] = _selectColor;
                        break;
                    case "Top":
                        ShopHandler.instance.top.Channels[_selectChannel] = _selectColor;
                        break;
                    case "Bottom":
                        ShopHandler.instance.bottom.Channels[_selectChannel] = _selectColor;
                        break;
                }
            }

            _changeGear.Item.Channels[_selectChannel] = _selectColor;

            // Removing before adding keeps a single entry for this item Id in the body list.
            Client.Wardrobe.Body.ItemList.RemoveAll(delegate (Item it) { return it.Id == _changeGear.Id; });
            Client.Wardrobe.Body.ItemList.Add(_changeGear.Item);
            Client.Send(new Dress { ItemList = Client.Wardrobe.Body.ItemList });
        }
        else if (_changeGear != null && !_changeGear.Bought)
        {
            _changeGear.Item.Channels[_selectChannel] = _selectColor;
        }
    }

    /// <summary>
    /// Reloads the gear on the body and rebuilds the panel at the current channel and colour.
    /// </summary>
    public void CloseColorPanel()
    {
        if (_changeGear != null)
        {
            ShopHandler.instance.ReloadBody(_changeGear);
            ChangeColor(_changeGear, _selectChannel, _selectColor);
        }
    }

    internal void Dress(MGear item)
    {
        // A null body from ShopHandler.UpdateBody stops the method before anything is stored or
        // sent.
        var body = ShopHandler.UpdateBody(item);

        if (body == null)
        {
            return;
        }

        // Creation mode stores the pick in its slot and marks every other listed item as not
        // bought, so only the pick counts as owned.
        if (ShopHandler.CreateCharacter)
        {
            switch (id)
            {
                case "Head":
                    ShopHandler.instance.head = item.Item;
                    break;
                case "Hair":
                    ShopHandler.instance.hair = item.Item;
                    break;
                case "Top":
                    ShopHandler.instance.top = item.Item;
                    break;
                case "Bottom":
                    ShopHandler.instance.bottom = item.Item;
                    break;
            }
            foreach (var shopItem in GetItems())
            {
                if (item.Item != ((MGear)shopItem).Item)
                {
                    shopItem.Bought = false;
                }
            }
        }

        // The returned list becomes the wardrobe body, is sent, and is then passed to
        // ShopHandler.OnWardrobe.
        Client.Wardrobe.Body.ItemList = body.ItemList;
        Client.Send(new Dress { ItemList = Client.Wardrobe.Body.ItemList });

        ShopHandler.instance.OnWardrobe(Client.Wardrobe);
    }

    internal void ChangeColor(MGear gear, int channel = 0, sbyte startColor = 0)
    {
        // Gear without channels hides the panel and leaves _changeGear as it was.
        if (gear.Channels.Count <= 0)
        {
            colorPanel.SetActive(false);
            return;
        }

        _changeGear = gear;

        // Old palette buttons are destroyed before the new ones are made.
        if (_colorContent.childCount > 0)
        {
            _colorContent.DestroyChilds();
        }

        _selectChannel = channel;
        _selectColor = startColor;
        ChanelClick(channel);
        // One swatch is shown per gear channel and the extra swatches are hidden. Worn gear shows
        // the item's current colour and unworn gear shows its default colour. If that colour is
        // not in the palette, the swatch falls back to the default's palette colour or to palette
        // entry 0.
        for (var i = 0; i < _channels.Count; i++)
        {
            GameObject go = _channels[i];
            go.SetActive(i < gear.Channels.Count);
            if (go.activeSelf)
            {
                var palette = Singleton<GameFactory>.Instance.Palette;
                var color = palette.ContainsKey(gear.Channels[i]) ? palette[gear.Channels[i]] : palette[0];

                sbyte channelColor = 0;
                if (gear.IsWear)
                    channelColor = gear.Item.Channels[i];
                else
                    channelColor = gear.Channels[i];


                _tempChannels[i] = channelColor;
                    
                go.GetComponent<Image>().color = palette.ContainsKey(channelColor) ? palette[channelColor] : color;
            }
        }

        // Palette ids missing from the game palette get no button.
        foreach (var colorId in gear.Palette)
        {
            if (!Singleton<GameFactory>.Instance.Palette.ContainsKey(colorId))
            {
                continue;
            }
            var go = Instantiate(_colorPrefab, _colorContent);
            go.SetActive(true);
            go.Child("Color").GetComponent<Image>().color = Singleton<GameFactory>.Instance.Palette[colorId];
            var selected = false;
            // The marker shows on the colour of the selected channel, which is 0 unless a channel
            // was passed in.
            if (_selectChannel < gear.Channels.Count)
            {
                if(gear.IsWear)
                    selected = gear.Item.Channels[_selectChannel] == colorId;
                else
                    selected = gear.Channels[_selectChannel] == colorId;
            }

            go.Child("Selected").SetActive(selected);
            var selectColor = colorId;
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                _selectColor = (sbyte)selectColor;
                // Only the clicked button keeps its marker.
                foreach (Transform transform in go.transform.parent)
                {
                    transform.gameObject.Child("Selected").SetActive(false);
                }
                go.Child("Selected").SetActive(true);

                // The body is cloned so the preview does not alter the wardrobe; gear not yet on
                // the body is added through DoUpdateBody.
                var body = Util.Clone(Client.Wardrobe.Body);
                Item item = body.ItemList.Find(it => it.Id == gear.Id);

                if (item == null)
                {
                    body = ShopHandler.DoUpdateBody(gear);
                    item = body.ItemList.Find(it => it.Id == gear.Id);
                    
                }

                // All temp channels are copied first so earlier picks on other channels survive.
                // For example, temp {5,7,9} on a three-channel gear with colour 12 picked on
                // channel 1 gives {5,12,9}.
                for (var i = 0; i < gear.Channels.Count; i++)
                {
                    item.Channels[i] = _tempChannels[i];
                }

                item.Channels[_selectChannel] = _selectColor;
                _tempChannels[_selectChannel] = _selectColor;
                _channels[_selectChannel].GetComponent<Image>().color = Singleton<GameFactory>.Instance.Palette[_selectColor];

                // The character is rebuilt from the clone, and ApplyColor then stores the pick,
                // which is sent to the server only for owned gear.
                FindObjectOfType<WardrobeCharacter>().Rebuild(body, gear.RequireAnimation);

                _startColor = _selectColor;
                ApplyColor();
            });
        }

        colorPanel.SetActive(true);
        _startColor = _selectColor;
    }

    private void Awake()
    {
        // The title comes from emotion or creation localisation keys, or from the item group that
        // matches id and the body's gender.
        if (ShopHandler.instance.currentPage.id == "Emotions")
        {
            _title.text = StirngFormatUtil.ToTitleCase(
                LocalizationUtil.Tr(Localization.Keys.Find(s => s.StartsWith("ShopEmotions." + id + "Group_Btn"))));
        }
        else if (ShopHandler.instance.currentPage.id == "CreateCharacter")
        {
            _title.text = StirngFormatUtil.ToTitleCase(LocalizationUtil.Tr(Localization.Keys.Find(s => s.StartsWith("ShopQuick." + id + "_Lb"))));
            switch (id)
            {
                case "Head":
                    _createCharId = "Heads";
                    break;
                case "Hair":
                    _createCharId = "Hairs";
                    break;
                case "Top":
                    _createCharId = "Shirts";
                    break;
                case "Bottom":
                    _createCharId = "Pants";
                    break;
            }
        }
        else
        {
            _title.text = StirngFormatUtil.ToTitleCase(Singleton<GameFactory>.Instance.ItemGroups.Find(n => n.Unique == id && (int)n.Gender == Client.Wardrobe.Body.Gender).DisplayName);

            // Channel buttons are wired only on ordinary gear pages.
            for (var i = 0; i < _channels.Count; i++)
            {
                // The index is copied because every closure would otherwise share i and see its
                // final value, _channels.Count.
                var channelIndex = i;
                _channels[i].GetComponent<Button>().onClick.AddListener(() =>
                {
                    _selectChannel = channelIndex;
                    if (_changeGear != null)
                    {
                        ChangeColor(_changeGear, _selectChannel);
                    }
                });
            }
        }

        // Tiles are built in the order GetItems returns, lowest level first.
        foreach (var shopItem in GetItems())
        {
            var obj = Instantiate(_elementPrefab, _content);
            obj.name = shopItem.Name;
            obj.SetActive(true);
            obj.GetComponent<ShopItem>().Set(shopItem);
        }
    }

    private void OnDisable()
    {
        // Stops the emotion replay so it does not outlive the page.
        if (EmotionTask != null)
        {
            EmotionTask.Dispose();
        }
    }

    private List<MShopItem> GetItems()
    {
        var model = new List<MShopItem>();
        MGenderType gender = (MGenderType)Client.Wardrobe.Body.Gender;
        MGear headGear = null;
        // Every branch filters by the body's gender and skips unavailable entries unless
        // ShowNotAvailableForTestOnly is set.
        if (ShopHandler.instance.currentPage.id == "Emotions")
        {
            foreach (var emotion in Singleton<GameFactory>.Instance.Emotions)
            {
                if (!emotion.Available && !ShowNotAvailableForTestOnly)
                {
                    continue;
                }
                if (emotion.Group == id.ToLower() && emotion.Gender == gender)
                {
                    model.Add(emotion);
                }
            }
        }
        else if (ShopHandler.instance.currentPage.id == "CreateCharacter")
        {
            // Creation mode offers only start items in the mapped group.
            foreach (var gear in Singleton<GameFactory>.Instance.Gears)
            {
                if ((!gear.Available && !ShowNotAvailableForTestOnly) ||
                        gear.Group != _createCharId ||
                        gear.Gender != gender ||
                        !gear.isStartItem)
                {
                    continue;
                }

                if (headGear != null && gear.ProcessingData != headGear.AssetBundle)
                {
                    continue;
                }

                model.Add(gear);
            }
        }
        else
        {
            // For Beards, the head is looked up among worn items first and then in the body's gear
            // set. Only beards whose ProcessingData equals that head's AssetBundle are then
            // listed.
            if (id == "Beards")
            {

                foreach (var item in Client.Wardrobe.Body.ItemList)
                {
                    headGear = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == item.Id && it.Gender == gender && it.Group == "Heads");
                    if (headGear != null)
                        break;
                }

                if (headGear == null)
                {
                    var ids = GameFactory.GearSet(Client.Wardrobe.Body).Items;
                    foreach (var gearId in ids)
                    {
                        headGear = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == gearId && it.Gender == gender && it.Group == "Heads");
                        if (headGear != null)
                            break;
                    }
                }
            }

            foreach (var gear in Singleton<GameFactory>.Instance.Gears)
            {
                if ((!gear.Available && !ShowNotAvailableForTestOnly) || gear.Group != id || gear.Gender != gender)
                {
                    continue;
                }

                if (headGear != null)
                {
                    if (gear.ProcessingData != headGear.AssetBundle)
                    {
                        continue;
                    }
                }
                model.Add(gear);
            }
        }
        // List.Sort is not stable, so items with equal Level may appear in any order.
        model.Sort((x, y) => x.Level.CompareTo(y.Level));
        return model;
    }

    private void PlayEmotion(MEmotion model)
    {
        // Replaces any running replay, crossfades to the emotion's clip, then replays it from the
        // start once per clip length.
        if (EmotionTask != null)
        {
            EmotionTask.Dispose();
        }

        // Three seconds is used when no controller clip has the emotion's name; when several clips
        // match, the last one wins.
        float animationLength = 3F;

        Animator animator = FindObjectOfType<WardrobeCharacter>().GetComponent<Animator>();
        if (animator != null && model != null)
        {
            animator.CrossFade(model.Animation, 0.05f);
            RuntimeAnimatorController ac = animator.runtimeAnimatorController;
            for (int i = 0; i < ac.animationClips.Length; i++)
            {
                if (ac.animationClips[i].name == model.Animation)
                {
                    animationLength = ac.animationClips[i].length;
                }
            }
        }

        // ObserveOnMainThread keeps the Animator calls on Unity's main thread; the animator is
        // looked up again if it has been destroyed.
        EmotionTask = Observable.Interval(TimeSpan.FromSeconds(animationLength)).ObserveOnMainThread().Subscribe(n =>
        {
            if (animator == null)
                animator = FindObjectOfType<WardrobeCharacter>().GetComponent<Animator>();
            if (model != null)
            {
                animator.CrossFade(model.Animation, 0.2f, -1, 0f);
            }
        });
    }
}
