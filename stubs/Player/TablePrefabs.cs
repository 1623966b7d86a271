// Stand-in for the Unity editor's prefabs of the table: the table of the bundle "tables" (found in the player's
// registry until the bundle is downloaded), the game UI, the chips, the seat labels and free-seat marks, the cards, the
// level-up effect and the card sprites. Their buttons call through the Inspector's persistent calls.
using System.Collections.Generic;
using AssetsCore;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class TablePrefabs
    {
        public static void Register()
        {
            Engine.RegisterPrefab("tables/table_6", () => TableModel(6));
            Engine.RegisterPrefab("GameUI", GameUi);
            Engine.RegisterPrefab("ChipsController", Chips);
            Engine.RegisterPrefab("ExitGame", () => Obj(null, "ExitGame", typeof(LeaveHandler), typeof(SceneManagerControl)));
            Engine.RegisterPrefab("UILabel", SeatLabel);
            Engine.RegisterPrefab("UIFreeSeat", FreeSeatMark);
            Engine.RegisterPrefab("DealerCardDeck/deck_dealer", () => Cards("deck_dealer", 5));
            Engine.RegisterPrefab("PlayerCards/card_player", () => Cards("card_player", 2));
            Engine.RegisterPrefab("PlayerCards/card", () => Obj(null, "card", typeof(MeshFilter), typeof(CardController)));
            Engine.RegisterPrefab("Effects/level up effect", () => Obj(null, "level up effect", typeof(ParticleSystem)));
            Engine.RegisterAsset("Cards/Back", () => CardSprite("Back"));
            for (int i = 0; i < 52; i++)
            {
                string name = "Card" + i;
                Engine.RegisterAsset("Cards/" + name, () => CardSprite(name));
            }
        }

        private static Object CardSprite(string name)
        {
            // Each card sprite, the back included, is cut from its own new 64 by 96 texture that
            // nothing draws on, so only the sprite's name tells the faces apart.
            Sprite sprite = Sprite.Create(new Texture2D(64, 96), new Rect(0f, 0f, 64f, 96f), new Vector2(32f, 48f));
            sprite.name = name;
            return sprite;
        }

        // The table of six seats round the pot, the dealer at its head; the scripts find the anchors by name.
        private static GameObject TableModel(int seats)
        {
            GameObject go = Obj(null, "table_" + seats);
            Table table = Add<Table>(go);
            Set(table, "Dealer", Figure(go, "dealer", new Vector3(0f, 0f, 1.9f)));
            Place(go, "pot", new Vector3(0f, 0.8f, 0.2f));
            Place(go, "dealer_card_dec", new Vector3(0.3f, 0.8f, 1.2f));
            Place(go, "rake", new Vector3(-0.3f, 0.8f, 1.2f));
            for (int i = 0; i < 5; i++)
                Place(go, "sidepot_spawn_" + i, new Vector3(-0.6f + 0.3f * i, 0.8f, -0.2f));
            Character[] characters = new Character[seats];
            for (int i = 0; i < seats; i++)
            {
                float angle = Mathf.PI * 2f * (i + 0.5f) / seats;
                Vector3 dir = new Vector3((float)System.Math.Sin(angle), 0f, -(float)System.Math.Cos(angle));
                string n = "0" + (i + 1);
                characters[i] = Figure(go, "seat_" + n, dir * 1.8f);
                Place(go, "player_cards_" + n, dir * 1.2f + Vector3.up * 0.8f);
                Place(go, "player_stake_" + n, dir * 0.9f + Vector3.up * 0.8f);
                Place(go, "player_stack_" + n, dir * 1.3f + Vector3.up * 0.8f + Vector3.Cross(dir, Vector3.up) * 0.25f);
                Place(go, "dealer_button_" + n, dir * 1.1f + Vector3.up * 0.8f - Vector3.Cross(dir, Vector3.up) * 0.25f);
            }
            Set(table, "Characters", characters);
            return go;
        }

        private static Character Figure(GameObject table, string name, Vector3 position)
        {
            GameObject go = Obj(table, name, typeof(Animator), typeof(AudioSource));
            go.transform.localPosition = position;
            go.transform.localRotation = Quaternion.LookRotation(new Vector3(-position.x, 0f, -position.z));
            return Add<Character>(go);
        }

        private static void Place(GameObject parent, string name, Vector3 position)
        {
            Obj(parent, name).transform.localPosition = position;
        }

        // One chip and the dealer button, copied for every stack.
        private static GameObject Chips()
        {
            GameObject go = Obj(null, "ChipsController");
            ChipsController chips = Add<ChipsController>(go);
            Get<GameObject>(chips, "_chip").SetActive(false);
            Get<GameObject>(chips, "_dealerChip").SetActive(false);
            return go;
        }

        // Card faces as meshes by card number; points shows that many cards.
        private static GameObject Cards(string name, int points)
        {
            GameObject go = Obj(null, name, typeof(Animator));
            DealerDeckCards cards = Add<DealerDeckCards>(go);
            for (int i = 0; i < points; i++)
                cards.CardsPoints.Add(Obj(go, "card_" + i, typeof(MeshFilter)).GetComponent<MeshFilter>());
            // These 52 meshes are new Unity meshes with a name and no vertices, so a card face set
            // from any of them draws nothing.
            for (int i = 0; i < 52; i++)
                cards.CardsMeshes.Add(new Mesh { name = "card_" + i });
            return go;
        }

        // A seat's label: name, money, level, the timer, the last action with its bet, the shown cards.
        private static GameObject SeatLabel()
        {
            GameObject go = Obj(null, "UILabel", typeof(RectTransform), typeof(Animator), typeof(CanvasGroup));
            PlayerLabel label = Add<PlayerLabel>(go);
            Set(label, "LabelCanvas", go.GetComponent<CanvasGroup>());
            Set(label, "Button", Add<Button>(label.Avatar.gameObject));
            List<PlayerActionIconStyle> styles = new List<PlayerActionIconStyle>();
            string[][] actions =
            {
                new[] { "check", "Check" }, new[] { "fold", "Fold" }, new[] { "allin", "All-in" }, new[] { "bet", "Bet" },
                new[] { "call", "Call" }, new[] { "raise", "Raise" }, new[] { "last_action", "" }
            };
            foreach (string[] a in actions)
            {
                styles.Add(new PlayerActionIconStyle
                {
                    Name = a[0], Text = a[1], TextColor = Color.white, ShowBetSize = a[0] != "check" && a[0] != "fold",
                    BetSizeBgColor = new Color32(40, 40, 40, 255), Sprite = Resources.Load<Sprite>("Labels/" + a[0])
                });
            }
            Set(label, "_actionIconStyles", styles);
            return go;
        }

        private static GameObject FreeSeatMark()
        {
            GameObject go = Obj(null, "UIFreeSeat", typeof(RectTransform), typeof(Image), typeof(Button));
            FreeSeat seat = Add<FreeSeat>(go);
            go.GetComponent<Button>().onClick.AddPersistentListener(seat.Click);
            return go;
        }

        // A button of the game UI with its label (a localization key) and the Inspector's calls.
        private static Button Tap(GameObject parent, string name, string key, params UnityEngine.Events.UnityAction[] calls)
        {
            Button button = Btn(parent, name, key);
            foreach (UnityEngine.Events.UnityAction call in calls)
                button.onClick.AddPersistentListener(call);
            return button;
        }

        private static GameObject Hidden(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        // The table's screen: the camera, the move buttons and auto actions, the raise panel, the stack, the pot and
        // side pots, the board and hole cards, the timer, chat and smiles, emotions, camera views, the table's info.
        private static GameObject GameUi()
        {
            GameObject go = Obj(null, "GameUI", typeof(RectTransform), typeof(Canvas), typeof(Animator));
            GUILogic gui = Add<GUILogic>(go);
            LeaveHandler leave = Add<LeaveHandler>(go);
            SceneManagerControl scenes = Add<SceneManagerControl>(go);

            GameObject cameraObject = Obj(go, "GameCamera", typeof(Camera));
            cameraObject.tag = "MainCamera";
            MaxCamera camera = Add<MaxCamera>(cameraObject);
            Set(gui, "Camera", camera);

            GameObject board = Obj(go, "Board", typeof(RectTransform));
            for (int i = 1; i <= 5; i++)
                Ui<Image>(board, "Card" + i);
            GameObject hole = Obj(go, "MyCards", typeof(RectTransform));
            Ui<Image>(hole, "Draw1");
            Ui<Image>(hole, "Draw2");

            GameObject buttons = Part(gui, "buttonsPanel");
            Set(gui, "ButtonCheck", Hidden(Btn(buttons, "ButtonCheck", "Mobile.GameUi.Check").gameObject));
            Button call = Btn(buttons, "ButtonCall", null);
            Set(gui, "ButtonCall", Hidden(call.gameObject));
            Set(gui, "CallText", call.GetComponentInChildren<Text>(true));
            Button betCall = Btn(buttons, "ButtonBetCall", null);
            Set(gui, "ButtonBetCall", Hidden(betCall.gameObject));
            Set(gui, "BetCallText", betCall.GetComponentInChildren<Text>(true));
            Set(gui, "ButtonFold", Hidden(Btn(buttons, "ButtonFold", "Mobile.GameUi.Fold").gameObject));
            Set(gui, "ButtonRaise", Hidden(Btn(buttons, "ButtonRaise", "Mobile.GameUi.Raise").gameObject));
            Set(gui, "ButtonBetRaise", Hidden(Btn(buttons, "ButtonBetRaise", "Mobile.GameUi.Bet").gameObject));
            Set(gui, "riseHandler", RaisePanel(go, gui));

            GameObject autos = Hidden(Part(gui, "AutoButtonsElement"));
            foreach (string[] auto in new[]
            {
                new[] { "ButtonAutoCheckFold", "Mobile.GameUi.CheckFold" }, new[] { "ButtonAutoCheckCall", "Mobile.GameUi.CheckCall" },
                new[] { "ButtonAutoCallAny", "Mobile.GameUi.CallAny" }
            })
            {
                GameObject b = Obj(autos, auto[0], typeof(Image));
                AutoActionGroupButton group = Add<AutoActionGroupButton>(b);
                Set(group, "Image", b.GetComponent<Image>());
                group.texts = new[] { Label(b, "Text", auto[1]) };
                Set(gui, auto[0], b);
            }
            Set(gui, "ButtonShowCards", Hidden(Btn(go, "ButtonShowCards", "Mobile.GameUi.ShowCards").gameObject));
            Set(gui, "ReturnButton", Hidden(Btn(go, "ReturnButton", "Mobile.GameUi.Return").gameObject).GetComponent<Button>());
            Button wait = Btn(go, "WaitBB", "Mobile.GameUi.WaitBB");
            WaitBbHandler waitHandler = Add<WaitBbHandler>(wait.gameObject);
            wait.onClick.AddPersistentListener(waitHandler.Check);
            Set(gui, "WaitBB", Hidden(wait.gameObject).GetComponent<Button>());

            GameObject stack = Part(gui, "StackGO");
            Hidden(stack);
            Set(gui, "StackText", Ui<Text>(stack, "StackText"));
            Set(gui, "AddStackButton", Btn(stack, "AddStackButton", "Mobile.GameUi.AddStack"));
            GameObject bank = Obj(go, "Bank", typeof(RectTransform));
            BankLabelPosition bankLabel = Add<BankLabelPosition>(bank);
            Set(gui, "BankText", Ui<Text>(bank, "BankText"));
            List<SidePotHandler> pots = new List<SidePotHandler>();
            List<GameObject> potLabels = new List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                GameObject pot = Obj(go, "SidePot" + i, typeof(RectTransform));
                pots.Add(Add<SidePotHandler>(pot));
                Add<SidePotLabelPosition>(pot);
                potLabels.Add(Hidden(pot));
            }
            Set(gui, "sidepots", pots);
            Set(bankLabel, "_sidePotList", potLabels);
            GameObject rake = Hidden(Part(gui, "rake"));
            Set(gui, "rakeValue", Ui<Text>(rake, "rakeValue"));
            GameObject combination = Hidden(Part(gui, "combination"));
            Set(gui, "CombinationText", Ui<Text>(combination, "CombinationText"));
            Set(gui, "Avatar", Prefabs.Avatar(go, "Avatar"));

            // The move timer's bar is the object the timer moves and hides.
            TimerHandler timer = Add<TimerHandler>(Obj(go, "Timer", typeof(RectTransform)));
            Set(timer, "_color", new Gradient());
            Set(gui, "Timer", timer);
            Set(gui, "TimerRt", timer.GetComponent<RectTransform>());

            Chat(go, gui);
            Emotions(go, gui);

            Button cameraButton = Btn(go, "CameraButton", null);
            CameraButton views = Add<CameraButton>(cameraButton.gameObject);
            Set(views, "iconsCamera", new List<Sprite>
            {
                Resources.Load<Sprite>("CameraIcons/Orbital"), Resources.Load<Sprite>("CameraIcons/Seat"), Resources.Load<Sprite>("CameraIcons/Top")
            });
            Set(views, "_cameraImage", cameraButton.GetComponent<Image>());
            Set(views, "_cameraControl", camera);
            cameraButton.onClick.AddPersistentListener(views.SetCamera);

            // The table's info: shown for a quick game, or from its button.
            GameObject info = Hidden(Part(gui, "PanelTableInfo"));
            foreach (string field in new[] { "NameTable", "ID_table", "Blinds_big_panel", "Money" })
                Set(gui, field, Ui<Text>(info, field));
            Set(gui, "Flag", Ui<Image>(info, "Flag"));
            Button infoButton = Btn(go, "TableInfoButton", "Mobile.GameUi.TableInfo");
            infoButton.onClick.AddPersistentListener<bool>(info.SetActive, true);

            Button shop = Tap(go, "GotoShop", "Mobile.GameUi.Shop", leave.LeaveFromTable);
            shop.onClick.AddPersistentListener<string>(scenes.Load, "Shop");
            Set(gui, "GotoShop", shop);
            return go;
        }

        // The bet and raise panel: the slider between the minimum and the stack, +/- steps and the presets.
        private static RiseHandler RaisePanel(GameObject ui, GUILogic gui)
        {
            GameObject go = Obj(ui, "RiseHandler", typeof(RectTransform));
            RiseHandler rise = Add<RiseHandler>(go);
            Set(rise, "guiLogic", gui);
            Button confirm = Btn(go, "ConfirmButton", null);
            Set(rise, "ConfirmButton", confirm);
            Set(rise, "acceptButtonText", confirm.GetComponentInChildren<Text>(true));
            GameObject presets = Part(rise, "raiseButtonsPanel");
            Set(rise, "bb3Button", Btn(presets, "bb3Button", "Mobile.GameUi.ThreeBB"));
            Set(rise, "fiftyButton", Btn(presets, "fiftyButton", "Mobile.GameUi.HalfPot"));
            Set(rise, "hundredButton", Btn(presets, "hundredButton", "Mobile.GameUi.Pot"));
            Set(rise, "allinButton", Btn(presets, "allinButton", "Mobile.GameUi.AllIn"));
            Set(rise, "plusButton", Tap(go, "plusButton", null, rise.PlusClick));
            Set(rise, "minusButton", Tap(go, "minusButton", null, rise.MinusClick));
            rise.plusButton.GetComponentInChildren<Text>(true).text = "+";
            rise.minusButton.GetComponentInChildren<Text>(true).text = "-";
            go.SetActive(false);
            return rise;
        }

        // Chat and the dealer's log: the lines, the input with send, focus and smiles.
        private static void Chat(GameObject ui, GUILogic gui)
        {
            ChatController chat = Ui<ChatController>(ui, "Chat");
            Set(gui, "Chat", chat);
            InputField input = Field(Ui<InputField>(ui, "ChatInputField"));
            Set(gui, "ChatInputField", input);
            ChatHandler focus = Add<ChatHandler>(input.gameObject);
            Set(focus, "_gui", gui);
            Tap(ui, "ChatButton", "Mobile.GameUi.Chat", focus.SetFocusChat);
            Set(gui, "ChatSendButton", Btn(ui, "ChatSendButton", "Mobile.GameUi.Send"));

            GameObject smiles = Get<GameObject>(chat, "_smilePanel");
            SmileAdder adder = Add<SmileAdder>(smiles);
            adder.Input = input;
            foreach (string code in new[] { ":)", ":(", ";)", ":D" })
            {
                Button smile = Btn(smiles, code, null);
                smile.GetComponentInChildren<Text>(true).text = code;
                smile.onClick.AddPersistentListener<string>(adder.Smile, code);
            }
            Hidden(smiles);
            Tap(ui, "SmileButton", null).onClick.AddPersistentListener<bool>(smiles.SetActive, true);
        }

        // The emotions panel: a cell per emotion of the wardrobe's gender, copied from the hidden prototype.
        private static void Emotions(GameObject ui, GUILogic gui)
        {
            GameObject go = Obj(ui, "EmotionPanel", typeof(RectTransform));
            GestureController gestures = Add<GestureController>(go);
            GesturePanel panel = gestures.Panel;
            Set(panel, "gestureController", gestures);
            GameObject proto = Obj(panel.gameObject, "_protoEmotion", typeof(RectTransform), typeof(Image), typeof(Button));
            InGameEmotion cell = Add<InGameEmotion>(proto);
            Set(cell, "Button", proto.GetComponent<Button>());
            Set(panel, "_protoEmotion", Hidden(proto));
            Set(gui, "EmotionPanel", gestures);
            Hidden(go);
            Button open = Tap(ui, "EmotionButton", "Mobile.GameUi.Emotions", gestures.SwitchState);
            Set(gui, "EmotionButton", Hidden(open.gameObject).GetComponent<Button>());
        }
    }
}
