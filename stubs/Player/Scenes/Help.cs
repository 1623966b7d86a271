// Stand-in for the Unity player and the Main scene: the help texts of the settings' rules and combinations tabs
// (each label named after its catalogue help element) and the lobby's first-run help.
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static class HelpTexts
    {
        private static readonly string[] _rules = { "Goal", "Blinds", "Rounds" };
        private static readonly string[] _combinations =
        {
            "HighCard", "Pair", "TwoPair", "ThreeOfAKind", "Straight", "Flush", "FullHouse", "FourOfAKind", "StraightFlush", "RoyalFlush"
        };

        public static void Rules(GameObject panel)
        {
            Elements(panel, 0, _rules);
            GameObject example = Obj(panel, "Example");
            Help(example, "ExampleTitle", 0, -1);
            for (int i = 0; i < 4; i++)
                Help(Obj(example, "Line" + (i + 1)), "ExampleText", 0, i);
        }

        public static void Combinations(GameObject panel)
        {
            Elements(panel, 1, _combinations);
        }

        // The lobby's help over the carousel: shown until tapped twice, then never again.
        public static void Lobby(GameObject canvas)
        {
            LobbyHelp help = Ui<LobbyHelp>(canvas, "LobbyHelp");
            Label(Get<GameObject>(help, "_viewHelp"), "Text", "Mobile.LobbyHelp.View");
            Label(Get<GameObject>(help, "_carouselHelp"), "Text", "Mobile.LobbyHelp.Carousel");
        }

        private static void Elements(GameObject panel, int section, string[] titles)
        {
            foreach (string title in titles)
            {
                GameObject element = Obj(panel, title);
                Help(element, title + "Title", section, -1);
                Help(element, title + "Text", section, -1);
            }
        }

        private static void Help(GameObject parent, string name, int section, int text)
        {
            HelpHandler help = Ui<HelpHandler>(parent, name);
            Set(help, "_sectionIndex", section);
            Set(help, "_textIndex", text);
        }
    }
}
