// Stand-in for the Unity editor's DontDestroy root of the Splash scene: the managers (Client, GameFactory, audio,
// purchases...) and the dialogs used in several scenes, kept across scene loads.
using System.Collections.Generic;
using BuildSystem;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class Persistent
    {
        private static bool _built;

        // Built with the first Splash scene: later copies would destroy themselves (DontDestroy.Awake).
        public static void BuildOnce()
        {
            if (_built)
                return;
            _built = true;
            GameObject root = Obj(null, "DontDestroy");
            // The children wake when DontDestroy.Awake activates them, after the root has left its scene.
            GameObject managers = Obj(root, "Managers");
            GameObject ui = Obj(root, "Canvas", typeof(Canvas));
            managers.SetActive(false);
            ui.SetActive(false);
            Set(Add<DontDestroy>(root), "_activateChild", true);

            Managers(managers);
            Obj(ui, "EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
            Dialogs(ui);
            Bundles.Build(managers, ui);
        }

        private static void Managers(GameObject parent)
        {
            Client client = Ui<Client>(parent, "Client");
            client.ErrorCode = new List<MessageCode>
            {
                new MessageCode { Id = 2, Message = "Mobile.LoginPage.UnknownEmail" },
                new MessageCode { Id = 3, Message = "Mobile.LoginPage.WrongPassword" }
            };
            Ui<GameFactory>(parent, "GameFactory");
            Ui<CompetitionsFactory>(parent, "CompetitionsFactory");
            Ui<AchievementsManager>(parent, "AchievementsManager");
            // The platform's ids of the catalogue's achievements, in the order GetNextAchievment unlocks them.
            Set(Ui<GameCenterActuator>(parent, "GameCenterActuator"), "_achievmentId",
                new[] { "ACH_FIRST_HAND", "ACH_FIRST_WIN", "ACH_FLUSH", "ACH_FULL_HOUSE", "ACH_ROYAL_FLUSH", "ACH_STYLISH" });
            Ui<GraphicManager>(parent, "GraphicManager");
            Ui<Logger>(parent, "Logger");
            GameObject audio = Obj(parent, "AudioManager", typeof(AudioSource));
            Add<SoundList>(audio).Sounds = new List<AudioClip>
            {
                Resources.Load<AudioClip>("Sounds/button_click"),
                Resources.Load<AudioClip>("Sounds/Interface_shop_buy")
            };
            Add<AudioManager>(audio);
        }

        private static void Dialogs(GameObject ui)
        {
            // Visible from the start; it closes itself one second after the login.
            LoaderPage loader = Win<LoaderPage>(ui, "Loader", false);
            Add<LoaderTips>(Obj(loader.Actor, "Tips"));

            InfoDialog info = Win<InfoDialog>(ui, "InfoDialog", true);
            info.Icons = new List<InfoDialog.InfoDialogIcon>();
            foreach (InfoDialog.EIcon icon in new[] { InfoDialog.EIcon.INFO, InfoDialog.EIcon.WARNING, InfoDialog.EIcon.USEFUL })
                info.Icons.Add(new InfoDialog.InfoDialogIcon { iconType = icon, iconSprite = Resources.Load<Sprite>("Icons/info_" + icon) });
            Set(info, "_buttonLabel", Btn(info.Actor, "Next", null, info.Next).GetComponentInChildren<Text>(true));

            WaitingForServerDialog waiting = Ui<WaitingForServerDialog>(ui, "WaitingForServerDialog");
            waiting.Canvas.enabled = false;

            BuyMoney(ui);

            PromoteToVip vip = Win<PromoteToVip>(ui, "PromoteToVip", true);
            vip.Buttons = new List<Button>();
            vip.Bonuses = new List<Text>();
            for (int i = 0; i < 3; i++)
            {
                vip.Buttons.Add(Btn(vip.Actor, "Buy" + i, null));
                vip.Bonuses.Add(Ui<Text>(vip.Actor, "Bonus" + i));
            }
            Btn(vip.Actor, "Close", null, vip.Close);

            // The buy-in and raise dialog of the lobby and the tables; it wires its confirm button itself.
            SetMoneyDialog money = Win<SetMoneyDialog>(ui, "SetMoneyDialog", true);
            Add<Button>(money.CheckBox.gameObject).onClick.AddListener(money.TicTac);
            Btn(money.Actor, "Close", null, money.Close);

            TurbostartHandler turbo = Win<TurbostartHandler>(ui, "TurbostartHandler", true);
            Btn(turbo.Actor, "Close", null, turbo.Close);

            Profile.Window(ui);

            PlayerInfo playerInfo = Win<PlayerInfo>(ui, "PlayerInfo", true);
            Set(playerInfo, "Avatar", Prefabs.Avatar(playerInfo.Actor, "Avatar"));
            Btn(playerInfo.Actor, "Close", null, playerInfo.Close);

            Win<CompetitionReward>(ui, "CompetitionReward", true);

            ExitWindow exit = Win<ExitWindow>(ui, "ExitWindow", true);
            exit.IgnoreInScenes = new List<string> { "Splash", "Loader" };
            Label(exit.Actor, "Title", "Mobile.ExitWindow.Title");
            Btn(exit.Actor, "Exit", "Mobile.ExitWindow.Exit", exit.Exit);
            Btn(exit.Actor, "Cancel", "Mobile.ExitWindow.Cancel", exit.Close);

            TableScene.GameButtons(ui);
        }

        // The buy dialog's two pages: a scroll view each, with the row template "Prefab" the dialog copies.
        private static void BuyMoney(GameObject ui)
        {
            BuyMoneyDialog dialog = Win<BuyMoneyDialog>(ui, "BuyMoneyDialog", true);
            Add<CanvasMEssageActive>(dialog.Actor);
            Set(dialog.Actor.GetComponent<CanvasMEssageActive>(), "_buyMoneyDialog", dialog);
            Set(dialog, "GoldButton", Tab(dialog.Actor, "GoldButton", null));
            Set(dialog, "ChipsButton", Tab(dialog.Actor, "ChipsButton", null));
            Set(dialog, "ChipsPage", BuyPage(dialog.Actor, "ChipsPage"));
            Set(dialog, "GoldPage", BuyPage(dialog.Actor, "GoldPage"));
            dialog.Chips = new List<Sprite> { Resources.Load<Sprite>("Shop/chips_1"), Resources.Load<Sprite>("Shop/chips_2") };
            dialog.Gold = new List<Sprite> { Resources.Load<Sprite>("Shop/gold_1"), Resources.Load<Sprite>("Shop/gold_2") };
            Btn(dialog.Actor, "Close", null, dialog.Close);
        }

        private static GameObject BuyPage(GameObject parent, string name)
        {
            GameObject page = Obj(parent, name);
            ScrollRect scroll = Add<ScrollRect>(page);
            scroll.content = Obj(page, "Content", typeof(RectTransform)).GetComponent<RectTransform>();
            GameObject row = Obj(page, "Prefab", typeof(Image), typeof(Button));
            Ui<Text>(row, "Quantity");
            Ui<Image>(row, "Chips");
            Ui<Text>(Obj(row, "Vip"), "VIP_days");
            GameObject info = Obj(row, "PriceInfoPanel", typeof(Image));
            Ui<Text>(info, "PriceInfoText");
            Ui<Text>(row, "Price");
            return page;
        }

    }
}
