// Stand-in for the Unity player and the Main scene: the lobby's money and reward parts (free chips, daily bonus,
// fortune gift and lucky wheel, competitions with their rating and history windows).
using System.Collections.Generic;
using AssetsCore;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class MainMoney
    {
        public static void Build(GameObject canvas)
        {
            FreeChips(canvas);
            Competitions(canvas);
            DailyBonus(canvas, LuckyWheel());
        }

        // The ads bonus panel; its "x2" button sells the doubled ad through a PurchaseController, whose first call makes
        // the PurchasingService (Singleton.GetOrCreateInstance: one placed in a scene would be doubled).
        private static void FreeChips(GameObject canvas)
        {
            GameObject go = Obj(canvas, "FreeChips", typeof(Image), typeof(Button));
            FreeChips chips = Add<FreeChips>(go);
            List<FreeChips.FreeChipsElement> elements = new List<FreeChips.FreeChipsElement>();
            for (int i = 0; i < 5; i++)
                elements.Add(new FreeChips.FreeChipsElement { SliderPosition = i + 1, ChipsImage = Ui<Image>(go, "Chip" + i), ColorChip = new Color32(129, 137, 156, 255) });
            Set(chips, "_freeChips", elements);
            Get<Slider>(chips, "_sliderAcceptChips").maxValue = 5;
            Set(chips, "_titleFreeChips", new[] { Ui<Text>(go, "Title").gameObject, Ui<Text>(go, "Subtitle").gameObject });
            Set(chips, "_timerFreeChips", new[] { Ui<Text>(go, "Timer").gameObject, Ui<Text>(go, "TimerSmall").gameObject });
            go.GetComponent<Button>().onClick.AddListener(() => MessageSystem.Send("PurchasingService:buy:AquireAds"));

            Button x2 = Btn(go, "X2", null);
            PurchaseController controller = Add<PurchaseController>(x2.gameObject);
            controller.PurchaseId = "AquireAdsX2";
            x2.onClick.AddListener(controller.Purchase);
            Get<BoolEvent>(controller, "OnReady").AddListener(ready => x2.interactable = ready);
        }

        private static void Competitions(GameObject canvas)
        {
            GameObject go = Obj(canvas, "Competitions");
            CompetitionsHandler handler = Add<CompetitionsHandler>(go);
            string[] fields = { "_dailyCompetition", "_weeklyCompetition", "_monthlyCompetition" };
            ECompetitionType[] types = { ECompetitionType.DAILY, ECompetitionType.WEEKLY, ECompetitionType.MONTHLY };
            for (int i = 0; i < 3; i++)
            {
                // The card wakes with its type set, as a scene object does.
                GameObject card = Obj(go, types[i].ToString());
                card.SetActive(false);
                CompetitionElementUI element = Add<CompetitionElementUI>(card);
                Set(element, "_type", types[i]);
                Set(element, "_parent", handler);
                Set(handler, fields[i], element);
                card.SetActive(true);
            }

            RaitingWindow rating = Board<RaitingWindow>(canvas, "RaitingWindow", "_raitingElement");
            foreach (string tab in new[] { "_dayBtn", "_weekBtn", "_monthBtn" })
                Set(rating, tab, Tab(rating.gameObject, tab, null));
            Get<Button>(rating, "_toTopButton").onClick.AddListener(rating.MoveToTop);
            Set(handler, "_ratingWindow", rating);

            HistoryWindow history = Board<HistoryWindow>(canvas, "HistoryWindow", "_historyElement");
            string[] ids = { "1", "2", "3" };
            string[] tabs = { "_dayBtn", "_weekBtn", "_monthBtn" };
            for (int i = 0; i < 3; i++)
            {
                string id = ids[i];
                Set(history, tabs[i], Tab(history.gameObject, tabs[i], null, () => history.ChangeCompetition(id)));
            }
            Get<Button>(history, "_next").onClick.AddListener(history.NextHistory);
            Get<Button>(history, "_previous").onClick.AddListener(history.PreviousHistory);
            Get<Button>(history, "_toTopButton").onClick.AddListener(history.MoveToTop);
            Add<LocalizeText>(Get<Text>(history, "_notFound").gameObject).Key = "Mobile.Comp.NotFound";
            Btn(go, "History", null, history.Show);
        }

        // A leaderboard window shows and hides its own object (it loads when enabled); rows are copies of a template
        // kept inactive beside the list.
        private static T Board<T>(GameObject canvas, string name, string rowField) where T : Window
        {
            GameObject go = Obj(canvas, name);
            go.SetActive(false);
            T window = Add<T>(go);
            Set(window, "Actor", go);
            GameObject content = Get<GameObject>(window, "_content");
            Get<ScrollRect>(window, "_scrollRect").content = content.AddComponent<RectTransform>();
            CompetitionItem row = Ui<CompetitionItem>(go, "Row");
            row.gameObject.SetActive(false);
            Set(window, rowField, row);
            Btn(go, "Close", null, window.Close);
            return window;
        }

        // The lucky wheel is a root of its own (it closes its root when the server refuses a gift): eight gift slots
        // on the wheel, the arrow above it. Opening it asks for the gift; the wheel stops on it and takes it.
        private static GameObject LuckyWheel()
        {
            GameObject root = Obj(null, "LuckyWheel", typeof(Canvas));
            root.SetActive(false);
            GameObject wheelGo = Obj(root, "Wheel", typeof(Image));
            LuckyWheelSpin wheel = Add<LuckyWheelSpin>(wheelGo);
            GameObject targets = Obj(wheelGo, "Targets");
            for (int i = 0; i < 8; i++)
            {
                double angle = (90 - 45 * i) * System.Math.PI / 180;
                Obj(targets, "Gift" + (i + 1)).transform.localPosition = new Vector3(200f * (float)System.Math.Cos(angle), 200f * (float)System.Math.Sin(angle), 0f);
            }
            Set(wheel, "_targetsMassObject", targets);
            GameObject arrow = Obj(root, "Arrow", typeof(Image));
            arrow.transform.localPosition = new Vector3(0f, 260f, 0f);
            Set(wheel, "ArrowPosition", arrow.transform);
            wheel._animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            wheel.OnWindowEnable.AddListener(wheel.RequestFortuneGift);
            wheel.SpinningStoped.AddListener(wheel.AcquireFortuneGift);
            Btn(root, "Close", null, () => root.SetActive(false));
            return root;
        }

        // The daily bonus window sits with the BonusHandler that asks the server; seven day cards. The handler also
        // shows the fortune gift button or the time to the next gift.
        private static void DailyBonus(GameObject canvas, GameObject wheel)
        {
            DailyBonus daily = Win<DailyBonus>(canvas, "DailyBonus", true);
            List<GameObject> days = new List<GameObject>();
            List<GameObject> highlights = new List<GameObject>();
            for (int i = 1; i <= 7; i++)
            {
                GameObject day = Obj(daily.Actor, "Day" + i);
                GameObject label = Obj(day, "Label", typeof(Image));
                Obj(label, "Tick", typeof(Image));
                Ui<Text>(day, "Day").text = i.ToString();
                Obj(day, "Chips", typeof(Image));
                Obj(day, "Xp", typeof(Image));
                Obj(day, "O", typeof(Image));
                Obj(day, "Image", typeof(Image));
                days.Add(day);
                highlights.Add(Obj(day, "Highlight"));
            }
            Set(daily, "Days", days);
            Set(Get<BonusHandlerUi>(daily, "_bonus"), "_highlights", highlights);
            Btn(daily.Actor, "Take", null, daily.Close);

            BonusHandler handler = Add<BonusHandler>(daily.gameObject);
            Button gift = Btn(canvas, "FortuneGift", null, () => wheel.SetActive(true));
            gift.gameObject.SetActive(false);
            Text time = Ui<Text>(canvas, "FortuneTime");
            Get<StringEvent>(handler, "OnFortuneGiftTime").AddListener(text => time.text = text);
            Get<UnityEngine.Events.UnityEvent>(handler, "OnFortuneGiftEnable").AddListener(() => gift.gameObject.SetActive(true));
            Get<UnityEngine.Events.UnityEvent>(handler, "OnFortuneGiftDisable").AddListener(() => gift.gameObject.SetActive(false));
        }
    }
}
