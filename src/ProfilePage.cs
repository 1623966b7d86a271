/*
 * Shows a player's profile window: avatar with name and ID, a social-network link, a VIP button,
 * play statistics and a grid of achievement tiles. The window opens when the static message system
 * broadcasts "ShowProfile" or "ShowProfileNoEditName" with a Player as its data. OnMessage then
 * calls Set, which fills every widget, shows the window and rebuilds the achievements; Switch then
 * selects the statistics tab and the texts are recoloured for VIP or regular players. Tab buttons
 * and achievement names take their colours from the current Player, so Player must be assigned
 * before they are drawn. Renaming goes through a confirmation dialog, a gold balance check and a
 * server request.
 */
using System;
using System.Collections.Generic;
using AssetsCore;
using Net.Protocol;
using Unity.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ProfilePage : Window
{
    /// <summary>
    /// Static, so it is shared by all instances; it turns true on OnShow and in Set, and false on
    /// OnHide.
    /// </summary>
    public static bool isShowed;
    public Color ActiveColor = Color.white;
    public Color VipActiveColor;
    public Color PassiveColor = new Color32(129, 137, 156, 255);
    public Color VipPassiveColor;
    public Image Pencil;
    
    [SerializeField]
    private Material GreyScale;

    public GameObject EditProfile;
    public PlayerAvatar Avatar;

    public Button VipButton;
    public Button SocialButton;
    
    public Sprite VkSprite;
    public Sprite OkSprite;
    public Sprite FbSprite;

    public Button StatButton;
    public Button RfpStatButton;
    public Button AchievementsButton;

    public GameObject StatPage;
    public GameObject AchievementsPage;

    public Slider PlayerProgress;
    public RectTransform mainPanel;
    public GameObject bottomLine;
    
    public Text WinRate;
    public Text WinRatePercentLabel;

    public Text TotalGames;
    public Text TotalGamesLabel;

    public Text TotalGamesWon;
    public Text TotalGamesWonLabel;

    public Image XpProgress;
    public Image WinRateProgress;

    public Text BankRollLabel;
    public Text BankRollGold;
    public Text BankRollChips;

    public Text TotalPlayedLabel;
    public Text TotalPlayedGold;
    public Text TotalPlayedChips;

    public Text GamesWonLabel;
    public Text GamesWonGold;
    public Text GamesWonChips;

    public Text MaxWinLabel;
    public Text MaxWinGold;
    public Text MaxWinChips;

    public Text WinRateLabel;
    public Text WinRateGold;
    public Text WinRateChips;

    public Sprite CompleteAchievement;
    public GameObject AchievementPrefab;
    public GridLayoutGroup AchievementRoot;

    public int AchievementWidth = 354;
    
    public InputField Nickname;
    
    internal Player Player;

    internal bool IsOwner
    {
        get
        {
            return PlayerUtil.IsOwner(Player);
        }
    }

    /// <summary>
    /// Turns the bottom line on or off and lifts the panel's bottom edge to 180 units while it
    /// shows, back to 0 when it does not, so the panel does not run under the line.
    /// </summary>
    public void RegStyle(bool canShow)
    {
        bottomLine.SetActive(canShow);
        if (canShow)
        {
            mainPanel.offsetMin = new Vector2(mainPanel.offsetMin.x,180);
        }
        else
        {
            mainPanel.offsetMin = new Vector2(mainPanel.offsetMin.x, 0);
        }        
    }
    
    // Use this for initialization
    void Start()
    {
        isShowed = false;
        OnShow.AddListener(() => { isShowed = true; });
        OnHide.AddListener(() => { isShowed = false; });
        // The prefab stays inactive as a template; LoadAchievements activates each copy it makes.
        AchievementPrefab.SetActive(false);
        SocialButton.onClick.AddListener(SocialButtonClick);
        VipButton.onClick.AddListener(VipButtonClick);
        StatButton.onClick.AddListener(() => Switch(Page.Statistic));
        RfpStatButton.onClick.AddListener(() => Switch(Page.RfpStatistic));
        AchievementsButton.onClick.AddListener(() => Switch(Page.Achievements));
        // Subscribes to the static message bus; OnDestroy removes the handler so a destroyed page
        // is not called.
        AssetsCore.MessageSystem.OnMessage += OnMessage;
    }

    void OnDestroy()
    {
        AssetsCore.MessageSystem.OnMessage -= OnMessage;
    }
    
    /// <summary>
    /// The configured price is formatted as gold and parsed back to a whole number, which the
    /// dialog receives. The balance is compared against that number times 100, so an editPrice of
    /// 50 needs a gold value of at least 5000. Without the config key the price stays 0.
    /// </summary>
    public void EditProfileName()
    {
        long editPrice = 0;
        if (GameFactory.Configs != null && GameFactory.Configs.ContainsKey("global.nickname_change_price"))
        {
            long price = long.Parse(GameFactory.Configs["global.nickname_change_price"].Value);
            editPrice = long.Parse(MoneyUtil.SimpleFormat(price, GameCurrency.Gold));
        }
        
        InfoDialog.Show("Mobile.Info.EditName", InfoDialog.EIcon.INFO, null, () =>
        {
            // Too little gold opens a second dialog whose confirmation asks the client to open the
            // buy-money dialog with the current balance.
            if (Client.Gold.Value < editPrice * 100)
            {
                InfoDialog.Show("Mobile.Info.NotEnoughMoney", InfoDialog.EIcon.INFO, null, () =>
                {
                    MessageSystemHelper.Send(Singleton<Client>.Instance, "BuyMoneyDialog", new Dictionary<string, object>()
                    {
                        {"Currency", GameCurrency.Gold},
                        {"Money", Client.Gold.Value}
                    });
                });
            }
            else
            {
                // The new name is read from the input field only when the user confirms, not when
                // the dialog opens.
                string newNickname = Nickname.text;
                Client.Send(new SetNickname() {Nickname = newNickname});
                // The local player name and the displayed name change only when the server answers
                // the nickname request with RESULT_OK; any other result leaves them unchanged.
                Client.CheckResult(SystemConstants.REQUEST_SET_NICKNAME, result =>
                {
                    if (result == SystemConstants.RESULT_OK)
                    {
                        Client.Player.Name = newNickname;   
                        Client.Name.Value = PlayerUtil.DisplayName(Client.Player);
                    }
                });   
            }
        }, editPrice);
    }

    void OnMessage(string msg)
    {
        // Ignores every message except the three it handles; "CloseProfile" only closes the
        // window.
        if (msg != "ShowProfile" && msg != "ShowProfileNoEditName" && msg != "CloseProfile")
            return;
        if (msg == "CloseProfile")
        {
            Close();
            return;
        }
        // The player comes from the message data. Set runs before Switch so the tab colours are
        // chosen for the new player.
        var player = AssetsCore.MessageSystem.Data as Player;
        Set(player);
        Switch(Page.Statistic);
        // VIP players get VipActiveColor for values and captions alike; regular players get
        // ActiveColor for values and PassiveColor for captions.
        if (PlayerUtil.IsVip(Player))
        {
            Avatar.Name.color = VipActiveColor;
            Pencil.color = VipActiveColor;
            WinRate.color = VipActiveColor;
            TotalGames.color = VipActiveColor;
            TotalGamesWon.color = VipActiveColor;
            XpProgress.color = VipActiveColor;
            WinRateProgress.color = VipActiveColor;
            BankRollGold.color = VipActiveColor;
            BankRollChips.color = VipActiveColor;
            TotalPlayedGold.color = VipActiveColor;
            TotalPlayedChips.color = VipActiveColor;
            GamesWonGold.color = VipActiveColor;
            GamesWonChips.color = VipActiveColor;
            MaxWinGold.color = VipActiveColor;
            MaxWinChips.color = VipActiveColor;
            WinRateGold.color = VipActiveColor;
            WinRateChips.color = VipActiveColor;

            WinRatePercentLabel.color = VipActiveColor;
            TotalGamesLabel.color = VipActiveColor;
            TotalGamesWonLabel.color = VipActiveColor;
            BankRollLabel.color = VipActiveColor;
            TotalPlayedLabel.color = VipActiveColor;
            GamesWonLabel.color = VipActiveColor;
            MaxWinLabel.color = VipActiveColor;
            WinRateLabel.color = VipActiveColor;
        }
        else
        {
            Avatar.Name.color = ActiveColor;
            Pencil.color = ActiveColor;
        
            Avatar.Name.color = ActiveColor;
            Pencil.color = ActiveColor;
            WinRate.color = ActiveColor;
            TotalGames.color = ActiveColor;
            TotalGamesWon.color = ActiveColor;
            XpProgress.color = ActiveColor;
            WinRateProgress.color = ActiveColor;
            BankRollGold.color = ActiveColor;
            BankRollChips.color = ActiveColor;
            TotalPlayedGold.color = ActiveColor;
            TotalPlayedChips.color = ActiveColor;
            GamesWonGold.color = ActiveColor;
            GamesWonChips.color = ActiveColor;
            MaxWinGold.color = ActiveColor;
            MaxWinChips.color = ActiveColor;
            WinRateGold.color = ActiveColor;
            WinRateChips.color = ActiveColor;

            WinRatePercentLabel.color = PassiveColor;
            TotalGamesLabel.color = PassiveColor;
            TotalGamesWonLabel.color = PassiveColor;
            BankRollLabel.color = PassiveColor;
            TotalPlayedLabel.color = PassiveColor;
            GamesWonLabel.color = PassiveColor;
            MaxWinLabel.color = PassiveColor;
            WinRateLabel.color = PassiveColor;
        }
        
        // Runs after Set, which enabled the edit controls for the owner, so this variant hides
        // them even on the owner's own profile.
        if (msg == "ShowProfileNoEditName")
        {
            EditProfile.SetActive(false);
        }
    }

    enum Page
    {
        Statistic,
        RfpStatistic,
        Achievements
    }

    /// <summary>
    /// Tab last chosen by Switch.
    /// </summary>
    private Page _currentPage;

    /// <summary>
    /// Greys all three tab buttons, then highlights the chosen one. Only Statistic and Achievements
    /// have their own panels; RfpStatistic hides both and only highlights its button.
    /// </summary>
    void Switch(Page type)
    {
        _currentPage = type;

        Deactivate(StatButton);
        Deactivate(RfpStatButton);
        Deactivate(AchievementsButton);

        StatPage.SetActive(type == Page.Statistic);
        AchievementsPage.SetActive(type == Page.Achievements);

        switch (_currentPage)
        {
            case Page.Statistic:
                Activate(StatButton);
                break;
            case Page.RfpStatistic:
                Activate(RfpStatButton);
                break;
            case Page.Achievements:
                Activate(AchievementsButton);
                break;
        }

    }

    /// <summary>
    /// Uses the VIP colour when a VIP player is set, and ActiveColor otherwise, including before
    /// any player is set. The button needs a Text among its children and a child named "Image".
    /// </summary>
    void Activate(Button button)
    {
        var color = Player != null && PlayerUtil.IsVip(Player) ? VipActiveColor : ActiveColor;
        button.GetComponentInChildren<Text>().color = color;
        button.gameObject.Child("Image").GetComponent<Image>().color = color;
        
    }

    /// <summary>
    /// Mirrors Activate with the passive colours.
    /// </summary>
    void Deactivate(Button button)
    {
        var color = Player != null && PlayerUtil.IsVip(Player) ? VipPassiveColor : PassiveColor;
        button.GetComponentInChildren<Text>().color = color;
        button.gameObject.Child("Image").GetComponent<Image>().color = color;
    }

    /// <summary>
    /// Fills the whole window from player and then shows it. LoadAchievements comes last because it
    /// reads the achievement flags of Player.
    /// </summary>
    internal void Set(Player player)
    {
        Player = player;
        
        var isOwner = IsOwner;
        
        Avatar.Set(player);
        // Only the owner of the profile gets the edit controls.
        EditProfile.SetActive(isOwner);

        // Appends to the text Avatar.Set left behind, giving for example "Name (ID 42)".
        Avatar.Name.text = Avatar.Name.text + " (ID " + Player.UserId.Id + ")";

        //Наличие кнопки социальной сети
        Sprite socialSprite = null;
        // Login types other than these three leave socialSprite null, which hides the social
        // button below.
        switch (Player.UserId.LoginType)
        {
            case LoginType.OK:
                socialSprite = OkSprite;
                break;
            case LoginType.FB:
                socialSprite = FbSprite;
                break;
            case LoginType.VK:
                socialSprite = VkSprite;
                break;
        }
        if (socialSprite != null)
        {
            SocialButton.GetComponent<Image>().sprite = socialSprite;
        }

        SocialButton.gameObject.SetActive(socialSprite != null);

        // Надпись на кнопке VIP.
        if (!PlayerUtil.IsVip(Player))
        {
            VipButton.gameObject.SetActive(true);
            VipButton.GetComponentInChildren<Text>().text =
                isOwner ? LocalizationUtil.Tr("Mobile.ProfilePage.ActivateVip") : LocalizationUtil.Tr("Mobile.ProfilePage.PromoteToVip");
        }
        else
        {
            VipButton.gameObject.SetActive(false);
        }

        // Статистика
        var profile = Player.GameProfile;

        // Chip and gold games are summed as floats. percentWon is the share won in percent: 30 won
        // of 120 played gives 0.25 / 0.01 = 25. With no games played it is 0, avoiding a division
        // by zero.
        float totalPlay = (profile.GamesTotalPlayedChips + profile.GamesTotalPlayedGold);
        float totalWon = (profile.GameswonChips + profile.GameswonGold);
        var percentWon = totalPlay > 0 ? (totalWon/totalPlay / 0.01f) : 0f;
        
        TotalGames.text = "" + totalPlay;
        //Прогресс панели уровня

        XpProgress.fillAmount = Mathf.Max(profile.FromXP, profile.CurrentXP) / (float)profile.ToXP;
        // The level bar and this slider share one ratio: the larger of FromXP and CurrentXP over
        // ToXP. FromXP 1000, CurrentXP 1500 and ToXP 2000 give 0.75, and a CurrentXP below FromXP
        // counts as FromXP.
        PlayerProgress.value = Mathf.Max(profile.FromXP, profile.CurrentXP) / (float)profile.ToXP;
        
        TotalGamesWon.text = "" + totalWon;
        
        // The percent is scaled back to 0..1 for the fill; the label truncates it, so 66.7 shows
        // as "66%".
        WinRateProgress.fillAmount = (percentWon) * 0.01f;
        WinRate.text = (int)percentWon + "%";
        
        // Balances and largest wins go through MoneyUtil.Format per currency; the counts and rates
        // below are printed raw.
        BankRollGold.text = MoneyUtil.Format(Player.Money.Gold, GameCurrency.Gold);
        BankRollChips.text = MoneyUtil.Format(Player.Money.Chips, GameCurrency.Chip);

        TotalPlayedGold.text = "" + profile.GamesTotalPlayedGold;
        TotalPlayedChips.text = "" + profile.GamesTotalPlayedChips;

        GamesWonGold.text = "" + profile.GameswonGold;
        GamesWonChips.text = "" + profile.GameswonChips;

        MaxWinGold.text = MoneyUtil.Format(profile.MaxWinGold, GameCurrency.Gold);
        MaxWinChips.text = MoneyUtil.Format(profile.MaxWinChips, GameCurrency.Chip);

        WinRateGold.text = "" + profile.GameswonRateGold + "%";
        WinRateChips.text = "" + profile.GameswonRateChips + "%";

        
        Show();

        isShowed = true;

        LoadAchievements();
    }

    /// <summary>
    /// Achievement ids start at 1, and each entry's Code holds eight flags. Id 10 gives entry (10 -
    /// 1) / 8 = 1 and bit 9 % 8 = 1, so it tests bit 1 of the second entry. A player with no
    /// entries counts as having none earned.
    /// </summary>
    public bool CheckAchievement(int id)
    {
        if (Player.Achievements.Count == 0)
        {
            return false;
        }
        var entry = (id - 1) / 8;
        var bit = (id - 1) % 8;
        return (Player.Achievements[entry].Code & (1 << bit)) > 0;
    }
    
    /// <summary>
    /// Rebuilds the grid on every call. It clears the old tiles and adds one tile per enabled,
    /// visible achievement in ascending Index order. Earned tiles get a tick, the complete
    /// background and the active colour; unearned ones get a greyscale icon and the passive colour.
    /// </summary>
    void LoadAchievements()
    {
        var root = AchievementRoot.transform;
        root.DestroyChilds();

        var achievements = Singleton<GameFactory>.Instance.Achievements.FindAll(it => it.Enabled && it.VisibilityAchiev);
        achievements.Sort((a, b) =>
        {
            int left = a.Index;
            int right = b.Index;
            if (left > right)
            {
                return 1;
            }
            else if (left == right)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        });
        
        foreach (MAchievement achievement in achievements)
        {
            // Each tile is named after its achievement id. The prefab needs a Text, a child
            // "Image" and a child "Tick".
            var item = Instantiate(AchievementPrefab);
            item.transform.SetParent(root);
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            var name = item.GetComponentInChildren<Text>(true);
            name.text = achievement.DisplayName;
            item.name = "" + achievement.Id;
            var icon = item.Child("Image");
            icon.GetComponent<Image>().sprite = achievement.Sprite();
            icon.SetActive(true);

            var check = CheckAchievement(achievement.Id);

            if (PlayerUtil.IsVip(Player))
            {
                name.color = check ? VipActiveColor : VipPassiveColor;
            }
            else
            {
                name.color = check ? ActiveColor : PassiveColor;
            }

            if (!check)
            {
                icon.GetComponent<Image>().material = GreyScale;
            }

            item.Child("Tick").SetActive(check);

            if (check)
            {
                item.GetComponent<Image>().sprite = CompleteAchievement;
            }
        }

        var rectSize = AchievementRoot.GetComponent<RectTransform>().rect;
        // Uses at least four columns, more when the width fits more AchievementWidth tiles. A
        // width of 1200 fits 3, so it gets 4 columns of 300 each.
        AchievementRoot.constraintCount = Math.Max(4, (int)(rectSize.width / AchievementWidth));
        
        AchievementRoot.cellSize = new Vector2(rectSize.width / AchievementRoot.constraintCount, AchievementRoot.cellSize.y);

        // Pads the last row with blank tiles named "0". The bound re-reads childCount each pass,
        // so it shifts as tiles are added. With 10 tiles and 4 columns, 0 < 2 adds one, 1 < 3 adds
        // another, and 2 < 0 stops at 12, a full row.
        for (int i = 0; i < (root.childCount % AchievementRoot.constraintCount); ++i)
        {
            var item = Instantiate(AchievementPrefab);
            item.transform.SetParent(root);
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            var name = item.GetComponentInChildren<Text>(true);
            name.text = string.Empty;
            item.name = "0";
            
            var tick = item.Child("Tick");
            var icon = item.Child("Image");
            
            tick.SetActive(false);
            icon.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the player's page on the network matching the login type, built from ExternalId; any
    /// other login type does nothing.
    /// </summary>
    private void SocialButtonClick()
    {
        string uid = Player.UserId.ExternalId;
        switch (Player.UserId.LoginType)
        {
            case LoginType.OK:
                Application.OpenURL("https://ok.ru/profile/" + uid);
                break;
            case LoginType.VK:
                Application.OpenURL("https://vk.com/id" + uid);
                break;
            case LoginType.FB:
                Application.OpenURL("https://www.facebook.com/" + uid);
                break;
        }

    }

    /// <summary>
    /// Broadcasts "PromoteToVip" with the shown player, which PromoteToVip.OnMessage picks up to
    /// open the VIP offer for that player.
    /// </summary>
    private void VipButtonClick()
    {
        MessageSystemHelper.Send(gameObject, "PromoteToVip", Player);
    }
}
