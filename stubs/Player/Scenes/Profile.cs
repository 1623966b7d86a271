// Stand-in for the Unity player: the profile pieces: the ProfilePage window of the DontDestroy root (statistics,
// achievements, tabs, nickname, social and VIP buttons) and the main page's ways to it and to the wardrobe.
using AssetsCore;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class Profile
    {
        private static readonly string[] Stats =
        {
            "WinRate", "WinRatePercentLabel", "TotalGames", "TotalGamesLabel", "TotalGamesWon", "TotalGamesWonLabel",
            "XpProgress", "WinRateProgress", "PlayerProgress",
            "BankRollLabel", "BankRollGold", "BankRollChips", "TotalPlayedLabel", "TotalPlayedGold", "TotalPlayedChips",
            "GamesWonLabel", "GamesWonGold", "GamesWonChips", "MaxWinLabel", "MaxWinGold", "MaxWinChips",
            "WinRateLabel", "WinRateGold", "WinRateChips"
        };

        // The main page's badge opens the own profile; the wardrobe button opens the Shop scene.
        public static void MainPage(GameObject go, MainPage page)
        {
            Add<Button>(page.Avatar.gameObject).onClick.AddListener(() => page.Avatar.ShowProfile(null));
            SceneManagerControl scenes = Add<SceneManagerControl>(go);
            Btn(go, "Wardrobe", "Mobile.MainPage.Wardrobe", () => scenes.Load("Shop"));
        }

        public static void Window(GameObject ui)
        {
            ProfilePage profile = Win<ProfilePage>(ui, "ProfilePage", true);
            GameObject actor = profile.Actor;
            Set(profile, "Avatar", Prefabs.Avatar(actor, "Avatar"));
            Set(profile, "Nickname", Field(Ui<InputField>(profile.EditProfile, "Nickname")));
            Btn(profile.EditProfile, "Save", null, profile.EditProfileName);
            // A label button: its text is found while the window is still closed.
            Set(profile, "VipButton", Tab(actor, "VipButton", null));
            Set(profile, "SocialButton", Btn(actor, "SocialButton", null));
            foreach (string tab in new[] { "StatButton", "RfpStatButton", "AchievementsButton" })
            {
                Button button = Tab(actor, tab, null);
                Obj(button.gameObject, "Image", typeof(Image));
                Set(profile, tab, button);
            }

            // The statistics go on their page.
            foreach (string stat in Stats)
                Get<Component>(profile, stat).transform.SetParent(profile.StatPage.transform, false);

            // The achievements: a card template beside the grid it is copied into; the tick marks an earned one.
            GameObject page = profile.AchievementsPage;
            Set(profile, "AchievementRoot", Obj(page, "AchievementRoot", typeof(RectTransform), typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>());
            GameObject card = Obj(page, "Achievement", typeof(Image));
            Ui<Text>(card, "Name");
            Obj(card, "Image", typeof(Image));
            Ui<Text>(Obj(card, "Tick", typeof(Image)), "Text").text = "\u2713";
            Set(profile, "AchievementPrefab", card);
            Btn(actor, "Close", null, profile.Close);
        }
    }
}
