/*
 * Lets a new player pick a gender and builds their starting wardrobe. On show, a non-guest whose
 * social gender is male or female skips the choice: that gender is created at once, and the dialog
 * closes from within its own show. Creating sets the shop's gender, replaces Client.Wardrobe with
 * a fresh one that holds only the start items for that gender, raises OnWardrobe and reloads the
 * shop body and group icons. The player can instead go to the login page to use an existing
 * player.
 */
using AssetsCore;
using Net.Protocol;
using UnityEngine;

public class CreateCharacterDialog : Window
{
    /// <summary>
    /// Set when leaving for the login page through HavePlayer.
    /// </summary>
    public static bool canBack;
    public GameObject BackButton;
    public GameObject HavePlayerButton;

    protected override void DoShow()
    {
        // The Client.Guest key in player prefs decides which button shows: without the key Back is
        // shown, with it the existing-player button is.
        BackButton.SetActive(!PlayerPrefs.HasKey("Client.Guest"));
        HavePlayerButton.SetActive(PlayerPrefs.HasKey("Client.Guest"));
        // A guest, or a social gender other than male or female, leaves the choice to the player.
        if (Client.Guest)
        {
            return;
        }

        switch (Client.SocialGender)
        {
            case MGenderType.Male:
                Male();
                break;
            case MGenderType.Female:
                Female();
                break;
        }
    }

    public void Male()
    {
        ShopHandler.instance.gender = MGenderType.Male;
        Create(MGenderType.Male);
    }

    public void Female()
    {
        ShopHandler.instance.gender = MGenderType.Female;
        Create(MGenderType.Female);
    }

    public void Exit()
    {
    }

    public void HavePlayer()
    {
        UpgradePage.canLogin = true;
        canBack = true;
        ShopHandler.Init = ShopHandler.InitType.Default;
        AssetsCore.MessageSystem.Send("LoginPage");
    }

    private void LoadSplash()
    {
        SceneManager.Load("Splash", true);
    }

    private void Create(MGenderType gender)
    {
        // Wardrobe items and emotions start empty; the body holds the gender, stored as sbyte, and
        // the shop's start items for it.
        Client.Wardrobe = new Wardrobe
        {
            ItemList = new System.Collections.Generic.List<Item>(),
            Body =
                new Body
                {
                    Gender = (sbyte) gender,
                    ItemList = ShopHandler.instance.GetStartItems(gender)
                },
            Emotions =
                new Emotions
                {
                    EmotionsList = new System.Collections.Generic.List<Emotion>()
                }
        };

        Client.OnWardrobe.Invoke(Client.Wardrobe);

        ShopHandler.instance.ReloadBody(null);
        ShopHandler.instance.groupPage.ChangeIcon(gender);

        Close();
    }

    private void OnEnable()
    {
        // Hides the waiting dialog whenever this one is enabled.
        WaitingForServerDialog.Hide();
    }
}
