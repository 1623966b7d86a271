/*
 * Drives the shop and wardrobe screen, including character creation when the static Init mode is
 * not Default. Start loads two scenes additively under their roots, then DoStart syncs the
 * catalogue's worn and bought flags from Client.Wardrobe and shows the shop scene. Item clicks go
 * through ReloadBody, which previews a cloned body via DoUpdateBody and rebuilds the
 * WardrobeCharacter. In creation mode, GetStartItems fills the head, hair, top, bottom and
 * footwear fields, and CreateCompleteInvoke sends them to the server. Init is reset to Default
 * before the main scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Net.Protocol;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopHandler : MonoBehaviour
{
    internal static InitType Init = InitType.Default;
    internal static bool CreateCharacter
    {
        // True in both the Init and Create modes, so both count as character creation for the UI.
        get { return (Init != InitType.Default); }
    }

    internal enum InitType
    {
        Default = 0,
        Init = 1,
        Create = 2,
    }

    public static Body UpdateBody(MGear item)
    {
        // DoUpdateBody returns null when there is no wardrobe or when a worn item is not found in
        // the body, and that null is still passed to Rebuild.
        var body = DoUpdateBody(item);
        if (item == null)
        {
            // A null item means no animation is requested, so an empty animation name is used.
            FindObjectOfType<WardrobeCharacter>().Rebuild(body, string.Empty); return body;
        }
        FindObjectOfType<WardrobeCharacter>().Rebuild(body, item.RequireAnimation);
        return body;
    }
    public static Body DoUpdateBody(MGear item)
    {
        if (Client.Wardrobe == null) return null;
        // The server body is cloned so the preview never changes Client.Wardrobe.Body itself.
        Body body = Util.Clone(Client.Wardrobe.Body);
        if (item == null) return body;
        // Picking a worn item toggles it off: the preview is the body without the entry of that
        // Id.
        if (item.IsWear)
        {//снимаем
            Item worn = body.ItemList.Find(it => it.Id == item.Id);
            if (worn == null) return null;
            body.ItemList.Remove(worn);
            return body;
        }
        // The gear's chosen colour channels are written into its Item before cloning, so the added
        // copy carries them.
        item.Item.Channels = item.Channels;
        var addedItem = Util.Clone(item.Item);
        // A head removes every worn beard.
        if (item.Group == "Heads")
        {
            // ToList iterates over a snapshot, so removing from ItemList inside the loop does not
            // break the enumeration.
            foreach (Item charItem in body.ItemList.ToList())
            {
                // A body item with no catalogue entry is kept, as OnWardrobe skips it.
                MGear gear = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == charItem.Id);
                if (gear != null && gear.Group == "Beards")
                {
                    body.ItemList.Remove(charItem);
                }
            }
        }
        // Only one slot family is checked, in order: normal slots, then tattoo slots 1, then
        // tattoo slots 2. For example, an item with Slots ["Top"] removes every worn item whose
        // Slots contain "Top", and its tattoo slots are ignored.
        if (item.Slots.Count > 0)
        {
            foreach (Item charItem in body.ItemList.ToList())
            {
                MGear gear = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == charItem.Id);
                if (gear == null) continue;
                foreach (string slot in item.Slots)
                {
                    // When several slots match, Remove is called again, but after the first
                    // removal it finds nothing, so this has no effect.
                    if (gear.Slots.Contains(slot))
                    {
                        body.ItemList.Remove(charItem);
                    }
                }
            }
        }
        else if (item.TattooSlots1.Count > 0)
        {
            foreach (Item charItem in body.ItemList.ToList())
            {
                MGear gear = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == charItem.Id);
                if (gear == null) continue;
                foreach (string slot in item.TattooSlots1)
                {
                    if (gear.TattooSlots1.Contains(slot))
                    {
                        body.ItemList.Remove(charItem);
                    }
                }
            }
        }
        else if (item.TattooSlots2.Count > 0)
        {
            foreach (Item charItem in body.ItemList.ToList())
            {
                MGear gear = Singleton<GameFactory>.Instance.Gears.Find(it => it.Id == charItem.Id);
                if (gear == null) continue;
                foreach (string slot in item.TattooSlots2)
                {
                    if (gear.TattooSlots2.Contains(slot))
                    {
                        body.ItemList.Remove(charItem);
                    }
                }
            }
        }
        // The new item is appended after the conflicting items have been taken off.
        body.ItemList.Add(addedItem);
        return body;
    }

    public void Close()
    {
        // Invoke finds the method by its name string after one second, so renaming CloseInvoke
        // would silently stop the close.
        WaitingForServerDialog.Show();
        PlayerAvatar.isAvatarChanged = true;
        Invoke("CloseInvoke", 1);
    }
    void CloseInvoke()
    {
        // The shop scene is shown before the render texture is taken, so the avatar is captured in
        // the shop room.
        ShowScene();
        FindObjectOfType<AvatarCreator>().TakeRenderTexture();
        GetComponent<AssetsCore.SceneManagerControl>().LoadMain();
    }

    public void CreateComplete()
    {
        WaitingForServerDialog.Show();
        PlayerAvatar.isAvatarChanged = true;
        // Unlike Close, the texture is taken right away, before the delayed send.
        FindObjectOfType<AvatarCreator>().TakeRenderTexture();
        Invoke("CreateCompleteInvoke", 1);
    }
    void CreateCompleteInvoke()
    {
        // Create sends a gear set id of 1 for male and 2 otherwise. Init also sends the nickname.
        // Both send the five start-item fields in a fixed order.
        switch (Init)
        {
            case InitType.Create:
                Client.Send(new CreateCharacter()
                {
                    Gender = (sbyte)gender,
                    GearSetId = (gender == MGenderType.Male ? (short) 1 : (short) 2),
                    StartItems = new List<Item>()
                    {
                        head, hair, top, bottom, footwear
                    }
                });
                break;
            case InitType.Init:
                Client.Send(new InitCharacter()
                {
                    FirstName = nickname,
                    Gender = (sbyte)gender,
                    StartItems = new List<Item>()
                    {
                        head, hair, top, bottom, footwear
                    }
                });
                break;
        }
        var requestCode = (Init == InitType.Create) ? SystemConstants.REQUEST_CREATE_CHARACTER : SystemConstants.REQUEST_INIT_CHARACTER;

        // GetOwner and AfterAuth run only if the server answers RESULT_OK for the matching request
        // code.
        Client.CheckResult(requestCode, n =>
        {
            if (n != SystemConstants.RESULT_OK) return;
            Client.GetOwner();
            Client.AfterAuth();
        });

        // The mode is reset so the next time the shop opens, it opens as a normal wardrobe.
        Init = InitType.Default;

        // The main scene loads right after the result check is registered, not inside its
        // callback.
        GetComponent<AssetsCore.SceneManagerControl>().LoadMain();
    }
    /// <summary>
    /// Relies on currentPage having been set by ShowGroupsPage. Each page group id is mapped to its
    /// catalogue group name. For example, a page with Head, Hair, Top and Bottom returns five items
    /// in that order, with footwear always added last.
    /// </summary>
    public List<Item> GetStartItems(MGenderType gender)
    {
        var items = new List<Item>();
        foreach (ShopPage.Group group in currentPage.groups)
        {
            var groupId = string.Empty;
            switch (group.groupId)
            {
                case "Head":
                    groupId = "Heads";
                    break;
                case "Hair":
                    groupId = "Hairs";
                    break;
                case "Top":
                    groupId = "Shirts";
                    break;
                case "Bottom":
                    groupId = "Pants";
                    break;
            }
            var list = Singleton<GameFactory>.Instance.Gears.FindAll(item => item.Group == groupId && item.Gender == gender && item.isStartItem);
            // A random start item is drawn for this gender and group. The catalogue's own Item is
            // stored and returned, not a copy.
            MGear gear = ShuffleUtil.RandomGet(list);
            for (var i = 0; i < gear.Item.Channels.Count; i++)
            {
                // Each colour channel gets its own random palette entry. Channels of the shared
                // catalogue item are overwritten in place.
                var color = (sbyte)ShuffleUtil.RandomGet(gear.Palette);
                gear.Item.Channels[i] = color;
            }
            // The same item is also kept in the matching field for CreateCompleteInvoke to send.
            switch (group.groupId)
            {
                case "Head":
                    head = gear.Item;
                    break;
                case "Hair":
                    hair = gear.Item;
                    break;
                case "Top":
                    top = gear.Item;
                    break;
                case "Bottom":
                    bottom = gear.Item;
                    break;
            }
            items.Add(gear.Item);
        }
        // Footwear is not one of the page groups, so it is drawn separately in the same way.
        var footwearList = Singleton<GameFactory>.Instance.Gears.FindAll(item => item.Group == "Footwear" && item.Gender == gender && item.isStartItem);
        MGear footwearGear = ShuffleUtil.RandomGet(footwearList);
        for (var k = 0; k < footwearGear.Item.Channels.Count; k++)
        {
            footwearGear.Item.Channels[k] = (sbyte)ShuffleUtil.RandomGet(footwearGear.Palette);
        }
        footwear = footwearGear.Item;
        items.Add(footwearGear.Item);
        return items;
    }

    /// <summary>
    /// Set by ShowGroupsPage and read by GetStartItems.
    /// </summary>
    [HideInInspector] public ShopPage currentPage;
    [HideInInspector] public ShopGroupsPage groupPage;
    [HideInInspector] public string nickname;
    [HideInInspector] public MGenderType gender;
    /// <summary>
    /// Filled by GetStartItems and sent as the start items on character creation.
    /// </summary>
    [HideInInspector] public Item head;
    [HideInInspector] public Item hair;
    [HideInInspector] public Item top;
    [HideInInspector] public Item bottom;
    [HideInInspector] public Item footwear;
    /// <summary>
    /// Copied onto every groups page that ShowGroupsPage creates.
    /// </summary>
    public bool ShowNotAvailableForTestOnly = false;

    [SerializeField] private ShopPage[] _shopPages;
    [SerializeField] private GameObject _mainPanel;
    [SerializeField] private GameObject _pagePrefab;
    [SerializeField] private GameObject _loader;
    [SerializeField] private GameObject _wallet;
    [SerializeField] private GameObject _profile;
    [SerializeField] private PlayerAvatar _avatar;
    [SerializeField] private Image _apperanceImage;
    [SerializeField] private Image _clothesImage;
    [SerializeField] private Image _emotionsImage;
    [SerializeField] private Sprite _manApperanceIcon;
    [SerializeField] private Sprite _manClothesIcon;
    [SerializeField] private Sprite _manEmotionsIcon;
    [SerializeField] private Sprite _womanApperanceIcon;
    [SerializeField] private Sprite _womanClothesIcon;
    [SerializeField] private Sprite _womanEmotionsIcon;
    [SerializeField] private Transform _shopRoot;
    [SerializeField] private Transform _emotionsRoot;
    [SerializeField] private Text _chipsText;
    [SerializeField] private Text _goldText;
    [SerializeField] private Button _createButton;
    [SerializeField] private Button _backButton;
    [SerializeField] private Slider _xpSlider;
    /// <summary>
    /// Set by the first Awake. A later ShopHandler destroys its own GameObject.
    /// </summary>
    public static ShopHandler instance = null;

    [System.Serializable]
    public class ShopPage
    {
        public string id;
        public Group[] groups;

        [System.Serializable]
        public struct Group
        {
            public string groupId;
            public Sprite womanIcon;
            public Sprite manIcon;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // Subscribes to the static event, so OnDestroy must unsubscribe to stop callbacks reaching
        // a destroyed component.
        Client.OnWardrobe += OnWardrobe;
        _mainPanel.SetActive(true);
        // In creation mode the back button is replaced by the create button, and the wallet and
        // profile are not shown.
        if (Init != InitType.Default)
        {
            _backButton.gameObject.SetActive(false);
            _createButton.gameObject.SetActive(true);
            _wallet.GetComponent<RectTransform>().anchoredPosition = new Vector2(406, -30);
        }
        _wallet.SetActive(!CreateCharacter);
        SetProfile(!CreateCharacter);
    }

    void Start()
    {
        // DoStart runs only after both additive scenes have finished loading and been reparented.
        Observable.FromCoroutine(LoadShop, false).Subscribe(b => DoStart());
    }
    void Update()
    {
        if (Camera.main)
        {
            // Each frame, the main camera's viewport width is cut to leave room for a 687-unit
            // panel scaled by the canvas. For example, a width of 1920 at scale 1 gives (1920 -
            // 687) / 1920 ≈ 0.642.
            float max = (Screen.width - 687 * GetComponent<Canvas>().scaleFactor) / Screen.width;
            
            var rect = Camera.main.rect;
            rect.width = max;
            Camera.main.rect = rect;
        }
    }
    void OnDestroy()
    {
        Client.OnWardrobe -= OnWardrobe;
    }
    void SetProfile(bool canShow)
    {
        if (!canShow) return;
        _avatar.Set(Client.Player);
        _profile.SetActive(!CreateCharacter);
        if (_profile.activeSelf)
        {
            var profile = Client.Player.GameProfile;
            // The float casts keep this a fractional division. For example, FromXP 100, CurrentXP
            // 150 and ToXP 300 give max(100, 150) / 300 = 0.5.
            _xpSlider.value = Mathf.Max((float)profile.FromXP, (float)profile.CurrentXP) / profile.ToXP;
        }
    }
    void DoStart()
    {
        // Creation mode skips the main panel and opens the CreateCharacter page and dialog
        // directly.
        if (Init != InitType.Default)
        {
            _shopRoot.gameObject.SetActive(true);
            _shopRoot.GetChild(0).gameObject.SetActive(true);
            _loader.SetActive(false);
            _mainPanel.SetActive(false);
            ShowGroupsPage("CreateCharacter");
            FindObjectOfType<CreateCharacterDialog>().Show();
        }
        Client.Check(() =>
        {
            // Unity's overloaded bool check is false if this component was destroyed while
            // Client.Check was pending.
            if (!this) return;
            OnWardrobe(null);
            ShowScene();
            // A null gear makes DoReloadBody preview the unchanged current body.
            ReloadBody(null);

            if (Client.Wardrobe == null) return;
            
            // Gender 0 gets the woman icons, and any other value gets the man icons.
            if(Client.Wardrobe.Body.Gender == 0)
            {
                _apperanceImage.sprite = _womanApperanceIcon;
                _apperanceImage.SetNativeSize();
                _clothesImage.sprite = _womanClothesIcon;
                _clothesImage.SetNativeSize();
                _emotionsImage.sprite = _womanEmotionsIcon;
                _emotionsImage.SetNativeSize();
            }
            else
            {
                _apperanceImage.sprite = _manApperanceIcon;
                _apperanceImage.SetNativeSize();
                _clothesImage.sprite = _manClothesIcon;
                _clothesImage.SetNativeSize();
                _emotionsImage.sprite = _manEmotionsIcon;
                _emotionsImage.SetNativeSize();
            }
        });
    }
    IEnumerator LoadShop()
    {
        yield return DoLoadScene(_shopRoot, "room_shop");
        yield return DoLoadScene(_emotionsRoot, "room");
    }
    IEnumerator DoLoadScene(Transform root, string sceneName)
    {
        // Loads additively so the shop scene stays loaded. allowSceneActivation is set after one
        // frame.
        var result = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        yield return new WaitForEndOfFrame();
        result.allowSceneActivation = true;
        while (!result.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        // Each root object of the loaded scene is moved under the given root and deactivated.
        // ShowScene later activates child 0.
        foreach (GameObject rootGO in SceneManager.GetSceneByName(sceneName).GetRootGameObjects())
        {
            rootGO.transform.SetParent(root);
            rootGO.transform.localScale = Vector3.one;
            rootGO.SetActive(false);
        }
    }
    /// <summary>
    /// Exactly one of the two roots is active. The emotions view rebuilds the character from the
    /// real wardrobe body with no animation.
    /// </summary>
    public void ShowScene(bool shop = true)
    {
        _shopRoot.gameObject.SetActive(shop);
        _emotionsRoot.gameObject.SetActive(!shop);
        if (shop)
        {
            _shopRoot.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            _emotionsRoot.GetChild(0).gameObject.SetActive(true);
            FindObjectOfType<WardrobeCharacter>().Rebuild(Client.Wardrobe.Body, string.Empty);
        }
    }

    public void ShowGroupsPage(string id)
    {
        // A new page object is instantiated under this transform on every call.
        var go = Instantiate(_pagePrefab, transform);
        groupPage = go.GetComponent<ShopGroupsPage>();
        groupPage.ShowNotAvailableForTestOnly = this.ShowNotAvailableForTestOnly;
        // The last page whose id matches wins. If none matches, currentPage keeps its previous
        // value.
        foreach (var page in _shopPages)
        {
            if (id == page.id)
            {
                currentPage = page;
            }
        }
        // Emotions uses the emotions room, the other listed ids use the shop room, and unlisted
        // ids leave the scene as it is.
        switch (currentPage.id)
        {
            case "Clothing":
                ShowScene();
                break;
            case "Emotions":
                ShowScene(false);
                break;
            case "Appearance":
                ShowScene();
                break;
            case "CreateCharacter":
                ShowScene();
                break;
        }

        go.SetActive(true);
        _mainPanel.SetActive(false);
    }

    public void OnWardrobe(Wardrobe obj)
    {
        // IsWear is cleared on every gear first, so items no longer on the body lose the flag.
        // Bought is never cleared here.
        Singleton<GameFactory>.Instance.Gears.ForEach(n => n.IsWear = false);
        if (Client.Wardrobe == null) return;
        foreach (Item it in Client.Wardrobe.Body.ItemList)
        {
            MGear gear = Singleton<GameFactory>.Instance.Gears.Find(n => n.Id == it.Id);
            if (gear == null) continue;
            // The gear's Item is replaced by the wardrobe's instance, so it carries the colour
            // channels the player owns.
            gear.Item = it;
            gear.IsWear = true;
            gear.Bought = true;
        }
        // Items in the wardrobe list count as bought but not worn.
        foreach (Item it in Client.Wardrobe.ItemList)
        {
            MGear gear = Singleton<GameFactory>.Instance.Gears.Find(n => n.Id == it.Id);
            if (gear == null) continue;
            gear.Item = it;
            gear.Bought = true;
        }
        foreach (Emotion it in Client.Wardrobe.Emotions.EmotionsList)
        {
            MEmotion gear = Singleton<GameFactory>.Instance.Emotions.Find(n => n.Id == it.Id);
            if (gear == null) continue;
            gear.Bought = true;
        }
    }
    public void ReloadBody(MGear gear)
    {
        // Cancels a pending reload, so with rapid picks only the last gear is applied. It also
        // stops any other coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(DoReloadBody(gear));
    }
    IEnumerator DoReloadBody(MGear gear)
    {
        yield return new WaitForSeconds(0.01f);
        // For a worn gear, the real body is shown with the gear's animation instead of the preview
        // with it taken off. Other gears go through UpdateBody.
        if (gear != null && gear.IsWear)
        {
            FindObjectOfType<WardrobeCharacter>().Rebuild(Client.Wardrobe.Body, gear.RequireAnimation);
        }
        else
        {
            UpdateBody(gear);
        }
        _loader.SetActive(false);
    }
}
