// Stand-in for the Unity player and the Main scene: the lobby (main page, tables carousel and list, free chips,
// competitions, settings, guest upgrade) and its dialogs.
using System.Collections.Generic;
using AssetsCore;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class MainScene
    {
        public static void Build()
        {
            MainCamera();
            GameObject canvas = Canvas("Canvas");
            Window upgrade = UpgradeWindow(canvas);
            MainPage(canvas, upgrade);
            TablesPage(canvas);
            MainMoney.Build(canvas);
            SettingsPage.Build(canvas);
            HelpTexts.Lobby(canvas);

            SeatFromLobbyDialog seat = Win<SeatFromLobbyDialog>(canvas, "SeatFromLobbyDialog", true);
            seat.SeatButton.onClick.AddListener(seat.Seat);
            seat.EnterButton.onClick.AddListener(seat.Enter);
            Btn(seat.Actor, "Close", null, seat.Close);
        }

        private static void MainPage(GameObject canvas, Window upgrade)
        {
            GameObject go = Obj(canvas, "MainPage");
            MainPage page = Add<MainPage>(go);
            Set(page, "Avatar", Prefabs.Avatar(go, "Avatar"));
            Profile.MainPage(go, page);
            Add<Wallet>(go);
            BundleChecker bundles = Add<BundleChecker>(go);
            bundles.OnCheckPassed.AddListener(page.Play);
            Btn(go, "Play", "Mobile.MainPage.Play", bundles.Check);
            Btn(go, "BuyMoney", "Mobile.MainPage.BuyMoney", page.BuyMoney);
            Btn(go, "Competitions", null, page.LoadCompetitions);

            // Guests see the registration button; accounts with an unconfirmed e-mail the confirm button.
            IsGuest guest = Add<IsGuest>(go);
            Button register = Btn(go, "Register", "Mobile.MainPage.Register", upgrade.Show);
            Button confirm = Btn(go, "ConfirmEmail", "Mobile.MainPage.ConfirmEmail", page.ConfirmEmail);
            confirm.gameObject.SetActive(false);
            guest.Event.AddListener(register.gameObject.SetActive);
            guest.EventIsConfirmed.AddListener(confirm.gameObject.SetActive);
            RegHandler reg = Add<RegHandler>(go);
            Set(reg, "_regBtn", register.gameObject);
            Part(reg, "_regPanel");
        }

        // The guest's account upgrade; the "UpgradePageClose" window closes it when shown, as the message asks.
        private static Window UpgradeWindow(GameObject canvas)
        {
            Window window = Win<Window>(canvas, "UpgradePage", true);
            UpgradePage page = Ui<UpgradePage>(window.Actor, "Upgrade");
            Btn(page.gameObject, "Next", null, page.Next);
            Btn(page.gameObject, "VK", null, page.VK);
            Btn(page.gameObject, "OK", null, page.OK);
            Btn(page.gameObject, "FB", null, page.FB);
            Btn(page.gameObject, "UserRule", null, page.UserRule);
            Btn(page.gameObject, "Close", null, window.Close);
            Field(page.Email);
            Field(page.Password, true);
            Field(page.Password2, true);

            Window closer = Win<Window>(canvas, "UpgradePageClose", true);
            Get<UnityEngine.Events.UnityEvent>(closer, "OnShow").AddListener(window.Close);
            Get<UnityEngine.Events.UnityEvent>(closer, "OnShow").AddListener(closer.Close);
            return window;
        }

        private static void TablesPage(GameObject canvas)
        {
            GameObject go = Obj(canvas, "TablesPage");
            TablesPage page = Add<TablesPage>(go);
            Set(page, "_backgrounds", Prefabs.Backgrounds());
            Ui<Text>(page.CleanFilter.gameObject, "Text");

            // The carousel of table pages and the list of rows, one of them shown.
            GameObject carouselView = Obj(go, "CarouselView");
            ScrollPreviewRect carousel = Ui<ScrollPreviewRect>(carouselView, "Carousel");
            Set(carousel, "ContentSize", new Vector2(600, 400));
            Set(carousel, "_margin", 40f);
            Set(page, "CarouselView", carouselView);
            Set(page, "Carousel", carousel);
            GameObject tableView = Obj(go, "TableView");
            Set(page, "TableView", tableView);
            Set(page, "TableList", Prefabs.TableList(tableView));

            Set(page, "TablePrefab", Prefabs.Instance("TablePage"));
            Set(page, "SeatPrefab", Prefabs.Instance("TableSeat"));
            Set(page, "PlayerPrefab", Prefabs.Instance("TablePlayer"));

            // The category switches: each keeps its "TableFilter.*" key while off.
            GameObject filters = Obj(go, "Filters");
            SwitchToggleGroup group = Add<SwitchToggleGroup>(filters);
            Set(group, "_groupName", "TableFilter");
            List<SwitchToggle> toggles = new List<SwitchToggle>();
            foreach (string key in new[] { "chip", "gold", "full", "empty", "micro", "small", "medium", "high" })
            {
                SwitchToggle toggle = Control<SwitchToggle>(filters, key, null);
                Set(toggle, "_key", "TableFilter." + key);
                Set(toggle, "_ParentGroup", group);
                Set(toggle, "_background", toggle.GetComponent<Image>());
                Set(toggle, "_label", toggle.GetComponentInChildren<Text>(true));
                Set(toggle, "_enableColor", (Color32)Color.white);
                Set(toggle, "_disableColor", new Color32(129, 137, 156, 255));
                toggle.OnClick.AddListener(page.ReloadFilter);
                toggle.OnReset.AddListener(page.ReloadFilter);
                toggles.Add(toggle);
            }
            Set(group, "_toggles", toggles);
        }
    }
}
