// Stand-in for the Unity player and the Main scene's settings page: the page's tabs (settings, rules, hands, servers),
// the settings' own tabs (sound, graphics, language, advanced) and what each panel holds.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class SettingsPage
    {
        public static void Build(GameObject canvas)
        {
            GameObject go = Obj(canvas, "Settings");
            MenuController menu = Add<MenuController>(go);
            PageHandler pages = Add<PageHandler>(go);
            Tab(pages, go, "Settings", "_settingsImage", "_settingsText", "_settingsArrow", () => pages.BtnPress("Settings"));
            Tab(pages, go, "Rules", "_rulesImage", "_rulesText", "_ruleArrow", () => pages.BtnPress("Rules"));
            Tab(pages, go, "Combinations", "_combinationImage", "_combinationText", "_combinationArrow", () => pages.BtnPress("Comb"));
            Set(pages, "_srvButton", Tab(pages, go, "Servers", "_serversImage", "_serversText", "_serversArrow", () => pages.BtnPress("Servers")));
            Set(pages, "_exit", Sounding(Btn(go, "Exit", "Mobile.Settings.Exit", menu.Exit)).gameObject);
            Sounding(Btn(go, "Close", "Mobile.Settings.Close", menu.Close));

            SettingsPanel(Add<SettingsHandler>(Part(pages, "_settingsPanel")), pages);
            HelpTexts.Rules(Part(pages, "_rulesPanel"));
            HelpTexts.Combinations(Part(pages, "_combinationPanel"));

            SrvHandler servers = Add<SrvHandler>(Part(pages, "_serversPanel"));
            Set(servers, "prodBtn", Sounding(Btn(servers.gameObject, "prodBtn", "Mobile.Settings.Production", () => servers.BtnPress("prod"))));
            Set(servers, "testBtn", Sounding(Btn(servers.gameObject, "testBtn", "Mobile.Settings.Test", () => servers.BtnPress("test"))));
        }

        private static void SettingsPanel(SettingsHandler handler, PageHandler pages)
        {
            GameObject go = handler.gameObject;
            Tab(handler, go, "Sound", "_soundImage", "_soundText", "_soundArrow", () => handler.BtnPress("Sound"));
            Tab(handler, go, "Graphics", "_graphicImage", "_graphicText", "_graphicArrow", () => handler.BtnPress("Graphic"));
            Tab(handler, go, "Language", "_languageImage", "_languageText", "_languageArrow", () => handler.BtnPress("Lang"));
            Tab(handler, go, "Advanced", "_asImage", "_asText", "_advanceArrow", () => handler.BtnPress("AS"));

            SoundHandler sound = Add<SoundHandler>(Part(handler, "_soundPanel"));
            Label(sound.gameObject, "Music", "Mobile.Settings.Music");
            Label(sound.gameObject, "Effects", "Mobile.Settings.Effects");
            Set(sound, "_muteSwitch", Prefabs.Switch(sound.gameObject, "_muteSwitch"));
            Radios(sound, new[] { "_psytranceButton", "_deephouseButton", "_liquidfunkButton", "_chillstepButton", "_trapButton", "_ambientButton" },
                new[] { "Psytrance", "Deep house", "Liquid funk", "Chillstep", "Trap", "Ambient" }, false);
            Get<Slider>(sound, "_sliderMusic").onValueChanged.AddListener(v => sound.MusicVolume());
            Slider sfx = Get<Slider>(sound, "_sliderSFX");
            sfx.minValue = -80f;
            sfx.maxValue = 20f;
            sfx.onValueChanged.AddListener(v => sound.SfxVolume());

            // Each quality has a line saying what it gives, shown while that quality is on.
            GraphicHandler graphic = Add<GraphicHandler>(Part(handler, "_graphicPanel"));
            Radios(graphic, new[] { "_lowButton", "_midButton", "_highButton" },
                new[] { "Mobile.Settings.Low", "Mobile.Settings.Medium", "Mobile.Settings.High" }, true);
            string[] infos = { "Mobile.Settings.LowInfo", "Mobile.Settings.MediumInfo", "Mobile.Settings.HighInfo" };
            for (int level = 0; level < infos.Length; level++)
                Add<QualityLevelAdjust>(Label(graphic.gameObject, "Quality" + level, infos[level]).gameObject).QualityLevel = level.ToString();

            LanguageHandler language = Add<LanguageHandler>(Part(handler, "_languagePanel"));
            Language(language, "RUS", "Русский", "_rusImage", "_rusText");
            Language(language, "ENG", "English", "_engImage", "_engText");

            GameObject advanced = Part(handler, "_advanceSettings");
            Sounding(Btn(advanced, "ClearPreferences", "Mobile.Settings.ClearPreferences", pages.ClearPlayerPrefs));
        }

        // A tab: its image is the button (with the click sound), its label and the arrow under it go to the handler.
        private static Button Tab(Component handler, GameObject parent, string name, string image, string text, string arrow, UnityAction onClick)
        {
            Button button = Sounding(Btn(parent, name, "Mobile.Settings." + name, onClick));
            Set(handler, image, button.GetComponent<Image>());
            Set(handler, text, button.GetComponentInChildren<Text>());
            Set(handler, arrow, Obj(button.gameObject, "Arrow", typeof(Image)));
            return button;
        }

        private static Button Sounding(Button button)
        {
            Add<ButtonSound>(button.gameObject);
            return button;
        }

        // A set of radio buttons: a click on one unchecks the others, as wired in the Inspector.
        private static void Radios(Component handler, string[] fields, string[] labels, bool keys)
        {
            List<RadioButton> set = new List<RadioButton>();
            for (int i = 0; i < fields.Length; i++)
            {
                RadioButton radio = Control<RadioButton>(handler.gameObject, fields[i], keys ? labels[i] : null);
                if (!keys)
                    radio.GetComponentInChildren<Text>().text = labels[i];
                Set(handler, fields[i], radio);
                set.Add(radio);
            }
            foreach (RadioButton radio in set)
            {
                foreach (RadioButton other in set)
                {
                    if (other != radio)
                        radio.onClick.AddListener(() => other.Checked(false));
                }
            }
        }

        private static void Language(LanguageHandler handler, string id, string name, string image, string text)
        {
            Button button = Sounding(Btn(handler.gameObject, id, null, () => handler.Click(id)));
            Text label = button.GetComponentInChildren<Text>();
            label.text = name;
            Set(handler, image, button.GetComponent<Image>());
            Set(handler, text, label);
        }
    }
}
