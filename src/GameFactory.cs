/*
 * Loads the game's data file for the current language and parses it into shared lists and lookups
 * read by the static accessors. Awake picks a random A/B group and calls Reload. Reload resets
 * IsLoaded, builds the URL and local cache path, and hands them with the DoLoad, OnProgress and
 * fail callbacks to Util.LoadCached. DoLoad parses the text as XML, and Load dispatches each
 * top-level section to its parser, setting IsLoaded only after all of them. Check and DoCheck let
 * callers wait for that flag, and ChangeLanguage switches the locale and reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BuildSystem;
using Net.Protocol;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Xml;

public class GameFactory : Singleton<GameFactory>
{
    /// <summary>
    /// The {0} placeholder is replaced by the language id in Reload, giving one cached file per
    /// language.
    /// </summary>
    public static string ModelPath
    {
        get { return Application.persistentDataPath + "/Model_{0}.xml"; }
    }

    internal string ModelUrlLive = "https://gamedata.example/nginx/Release/Content/gamedata_client_live_{0}.xml";

    internal string ModelUrlTest = "https://test.gamedata.example/nginx/Release/Content/gamedata_client_test_{0}.xml";

    internal string ModelUrl;

    internal List<MCompetition> Competitions;
    internal List<MHelp> Helps;
    internal List<MGear> Gears;
    internal List<MRoom> Rooms;
    internal List<MItemGroup> ItemGroups;
    internal List<MOrder> Orders;
    internal List<MEmotion> Emotions;
    internal List<MAchievement> Achievements;
    internal List<MDailyBonus> DayliBonuses;
    /// <summary>
    /// Maps a palette RefId to a color decoded by HexToColor.
    /// </summary>
    internal Dictionary<int, Color32> Palette;
    /// <summary>
    /// Static so the static IntValue can read it; keys are a group title and an item name joined by
    /// a dot.
    /// </summary>
    internal static Dictionary<string, MConfig> Configs;
    internal int Tarif;
    internal static string ABTest;

    List<MGearSet> _gearSet;

    void Awake()
    {
        // Random.Range with int arguments excludes the upper bound, so this yields "1" or "2".
        ABTest = Random.Range(1, 3).ToString();
        Reload();
    }

    internal static bool IsLoaded { get; private set; }

    void Reload()
    {
        // Cleared first so Check callers wait while new data loads, including after a language
        // change.
        IsLoaded = false;

        if (Client.IsTestBuild)
            ModelUrl = ModelUrlTest;
        else
            ModelUrl = ModelUrlLive;

        string lang = Localization.CurrentId;

        string url = ModelUrl.Replace("{0}", lang);
        BuildConfigCollection.BuildConfiguration config = BuildConfigUtil.Config;
        // Version and version code are joined, so a change in either counts as a new build and
        // deletes the key Util.VersionKey gives for this URL.
        string bundleVersion = config.Version + "." + config.VersionCode;
        string savedVersion = PlayerPrefs.GetString("Version");
        if (savedVersion != bundleVersion)
        {
            PlayerPrefs.SetString("Version", bundleVersion);
            Debug.Log(bundleVersion);
            PlayerPrefs.DeleteKey(Util.VersionKey(url));
        }

        string path = ModelPath.Replace("{0}", lang);
        Debug.Log(url);
        // The dialog gets Reload for both of its callbacks, so either way out of it starts the
        // load again.
        Action<Exception> fail = delegate(Exception exception)
        {
            InfoDialog.ShowEx("Mobile.Client.BadConnection", InfoDialog.EIcon.WARNING, null, Reload, Reload);
        };
        Util.LoadCached(url, path, DoLoad, OnProgress, fail);
    }

    void DoLoad(string data)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(data);
        Load(doc);
    }

    public static void ChangeLanguage(string language)
    {
        // The locale is set before Reload, which builds the URL and path from
        // Localization.CurrentId.
        Localization.Instance.SetCurrent(Localization.IdToLocale(language), false);

        Instance.Reload();
    }

    public static MRoom Room(TableInfo info)
    {
        // Find returns null when no room has the table's template id.
        return Instance.Rooms.Find(it => it.Id == info.TemplateId);
    }

    public static MAchievement Achievement(int id)
    {
        return Instance.Achievements.Find(it => it.Id == id);
    }

    public static MEmotion Emotion(Emotion emotion)
    {
        return Instance.Emotions.Find(it => it.Id == emotion.Id);
    }

    public static MGearSet GearSet(Body body)
    {
        if (body == null) return null;
        // Gender value 1 means male and any other value female; the first set of that gender is
        // returned.
        var gender = body.Gender == 1 ? MGenderType.Male : MGenderType.Female;
        return Instance._gearSet.Find(it => it.Gender == gender);
    }

    internal static Action<float> OnProgress = delegate { };

    /// <summary>
    /// The callback runs at once when data is loaded; otherwise it runs once DoCheck's polling loop
    /// ends.
    /// </summary>
    public static void Check(Action callback)
    {
        if (IsLoaded)
            callback();
        else
            Observable.FromCoroutine(DoCheck).Subscribe(n => callback());
    }

    static IEnumerator DoCheck()
    {
        // Polls every tenth of a second until Load sets IsLoaded.
        while (!IsLoaded)
            yield return new WaitForSeconds(0.1f);
    }

    internal static int NewbieLevel = 5;

    /// <summary>
    /// Only a missing key returns defValue; a present value that is not an integer makes int.Parse
    /// throw.
    /// </summary>
    public static int IntValue(string key, int defValue = 0)
    {
        MConfig mConfig;
        return Configs.TryGetValue(key, out mConfig) ? int.Parse(mConfig.Value) : defValue;
    }

    void Load(XmlDocument doc)
    {
        // Walks the children of the document's first node, choosing each section by its Name
        // attribute; unknown names are skipped.
        foreach (XmlElement node in doc.ChildNodes[0].ChildNodes)
        {
            string name = node.GetAttribute("Name");

            if (name == "Rooms")
                ParseRooms(node);
            else if (name == "GearSet")
                ParseGearSet(node);
            else if (name == "ItemGroups")
                ParseItemGroups(node);
            else if (name == "Palette")
                ParsePalette(node);
            else if (name == "Gears")
                ParseGears(node);
            else if (name == "UI_Localization")
                ParseLocalization(node);
            else if (name == "Configs")
                ParseConfigs(node);
            else if (name == "Emotions")
                ParseEmotions(node);
            else if (name == "Achievements")
                ParseAchievements(node);
            else if (name == "Help")
                ParseHelp(node);
            else if (name == "Competitions")
                ParseCompetitions(node);
            else if (name == "NewOrders")
            {
                // The NewOrders section feeds two parsers: the daily bonus entries and the orders
                // list both come from it.
                ParseDailyBonus(node);
                ParseOrders(node);
            }
        }

        // Set only after every section is parsed, so waiting Check callers never see a half-built
        // model.
        IsLoaded = true;
        Localization.Instance.NotifyChanged();
    }

    private void ParseCompetitions(XmlElement root)
    {
        Competitions = new List<MCompetition>();
        foreach (XmlElement child in root.ChildNodes)
        {
            Competitions.Add(new MCompetition(child));
        }
    }

    void ParseHelp(XmlElement root)
    {
        Helps = new List<MHelp>();
        foreach (XmlElement child in root.ChildNodes)
        {
            Helps.Add(new MHelp(child));
        }
    }

    void ParseDailyBonus(XmlElement root)
    {
        DayliBonuses = new List<MDailyBonus>();
        foreach (XmlElement child in root.ChildNodes)
        {
            // Only children whose Section value is dailybonus become bonus entries.
            if (XMLHelper.Child(child, "Section", "Value") == "dailybonus")
                DayliBonuses.Add(new MDailyBonus(child));
        }
    }

    void ParseGearSet(XmlElement root)
    {
        _gearSet = new List<MGearSet>();
        foreach (XmlElement child in root.ChildNodes)
        {
            _gearSet.Add(new MGearSet(child));
        }
    }

    void ParseItemGroups(XmlElement root)
    {
        ItemGroups = new List<MItemGroup>();
        foreach (XmlElement child in root.ChildNodes)
        {
            ItemGroups.Add(new MItemGroup(child));
        }
    }

    void ParseGears(XmlElement root)
    {
        Gears = new List<MGear>();
        foreach (XmlElement child in root.ChildNodes)
        {
            Gears.Add(new MGear(child));
        }
    }

    void ParseEmotions(XmlElement root)
    {
        Emotions = new List<MEmotion>();
        foreach (XmlElement child in root.ChildNodes)
        {
            Emotions.Add(new MEmotion(child));
        }
    }

    void ParseAchievements(XmlElement root)
    {
        Achievements = new List<MAchievement>();
        foreach (XmlElement child in root.ChildNodes)
        {
            Achievements.Add(new MAchievement(child));
        }
    }

    void ParseOrders(XmlElement root)
    {
        Orders = new List<MOrder>();
        // GetElementsByTagName finds Order elements at any depth, not just direct children.
        foreach (XmlElement child in root.GetElementsByTagName("Order"))
        {
            string availableText = XMLHelper.Child(child, "ABtest", "Value");
            // Reward orders are always kept. Others are dropped when they name an A/B group other
            // than this session's, or when MOrder.GetPrice finds no price; an order tagged 2 is
            // kept only when ABTest is 2.
            if (XMLHelper.Child(child, "Section", "Value") != "rewards")
            {
                if (!string.IsNullOrEmpty(availableText) && GameFactory.ABTest != availableText)
                    continue;
                if (string.IsNullOrEmpty(MOrder.GetPrice(child)))
                    continue;
            }
            Orders.Add(new MOrder(child));
        }
        // Tarif is read from the section root itself, not from an order.
        Tarif = XMLHelper.ChildInt(root, "Tarif", "Value");
    }

    void ParsePalette(XmlElement root)
    {
        Palette = new Dictionary<int, Color32>();
        foreach (XmlElement child in root.ChildNodes)
        {
            // A repeated RefId overwrites the earlier color.
            Palette[XMLHelper.RefId(child)] = HexToColor(XMLHelper.Child(child, "Color", "Value"));
        }
    }

    void ParseRooms(XmlElement root)
    {
        Rooms = new List<MRoom>();
        foreach (XmlElement child in root.ChildNodes)
        {
            Rooms.Add(new MRoom(child));
        }
    }

    void ParseLocalization(XmlElement root)
    {
        foreach (XmlElement child in root.ChildNodes)
        {
            // Keys join the group title and each item's sys_name with a dot, so title Menu and
            // sys_name Play give Menu.Play.
            string prefix = child.GetAttribute("title") + ".";
            foreach (XmlElement item in child.ChildNodes)
            {
                // Turns the escaped entity &#34; back into a double quote in the stored text.
                var value = XMLHelper.Value(item).Replace("&#34;", "\"");
                Localization.Set(prefix + item.GetAttribute("sys_name"), value);
            }
        }
    }

    void ParseConfigs(XmlElement root)
    {
        Configs = new Dictionary<string, MConfig>();
        foreach (XmlElement child in root.ChildNodes)
        {
            string prefix = child.GetAttribute("title") + ".";
            foreach (XmlElement item in child.ChildNodes)
            {
                var key = prefix + item.GetAttribute("name");
                // A later item with the same key replaces the earlier entry.
                Configs[key] = new MConfig
                {
                    Value = item.GetAttribute("value"),
                    Text = item.GetAttribute("value_text"),
                    Description = item.GetAttribute("description")
                };
            }
        }
        // Refreshed from the new configs, falling back to 5 when the key is missing.
        NewbieLevel = IntValue("global.newbie_level", 5);
    }


    /// <summary>
    /// Reads the first six hex digits as blue, green and red in that order and forces alpha to 255,
    /// so 0080FF gives red 255, green 128, blue 0. Fewer than six characters makes Substring throw.
    /// </summary>
    public Color32 HexToColor(string hex)
    {
        byte blue = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte green = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte red = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(red, green, blue, 255);
    }
}
