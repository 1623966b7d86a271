/*
 * Loads key/value string tables from JSON text assets under Resources and serves lookups through
 * one static instance. The constructor loads the English table as a permanent fallback, then loads
 * the table for the saved or system language. Get checks the current table, then the caller's
 * default, then the English table, and finally returns the key itself. Setting Current saves the
 * choice, reloads the current table and raises OnChanged so subscribed components refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Debug = UnityEngine.Debug;

public class Localization
{
    /// <summary>
    /// Starts as an empty delegate so raising it with no subscribers does not throw; it is declared
    /// above Instance, so it is already set when the constructor raises it.
    /// </summary>
    public static Action OnChanged = () =>
    {
    };

    //! Current Locale
    public static string Current
    {
        get { return Instance._currentLocalization; }
        set { Instance.SetCurrent(value); }
    }

    public static List<string> Keys
    {
        // Lists only the English table's keys, as a new list on each call.
        get { return Instance._default.Keys.ToList(); }
    }

    public static string CurrentId
    {
        // Locales missing from the table map to "ENG".
        get { return LocaleToId(Instance._currentLocalization); }
    }

    private const string LocalizationPath = "Localization/";


    private static readonly Dictionary<string, string> LocaleToIdTable = new Dictionary<string, string>
        {
            { "English", "ENG" },
            { "Russian", "RUS" },
        };


    private static readonly Dictionary<string, string> IdToLocaleTable = new Dictionary<string, string>
        {
            { "ENG", "English" },
            { "RUS", "Russian" },
        };


    private string _currentLocalization;


    private Dictionary<string, string> _strings;


    private Dictionary<string, string> _default;


    private Localization()
    {
        // English is loaded before SetCurrent so the fallback table exists before any lookup.
        _default = Load("English");

        // A saved "Language" preference wins; otherwise the SystemLanguage enum name is used, e.g.
        // "Russian".
        var currentLocalizationName = PlayerPrefs.GetString("Language", Application.systemLanguage.ToString());
        SetCurrent(currentLocalizationName, true);
    }


    public static readonly Localization Instance = new Localization();


    public static string Get(string key, string defaultValue = null)
    {
        return Instance.GetValue(key, defaultValue);
    }

    public static void Set(string key, string value)
    {
        // Writing into both tables keeps the value as a fallback after a locale change, because
        // SetCurrent replaces only _strings.
        Instance._strings[key] = value;
        Instance._default[key] = value;
    }

    /// <summary>
    /// Проверяет наличие строки в текущей и локале по умолчанию
    /// </summary>
    public static bool HasKey(string key)
    {
        return Instance._strings.ContainsKey(key) || Instance._default.ContainsKey(key);
    }

    string GetValue(string key, string defaultValue = null)
    {
        // Example: with key "Play" missing from the current table and no default, the English
        // value is returned; if English lacks it too, "Play" itself comes back.
        if (_strings.ContainsKey(key))
            return _strings[key];

        if (defaultValue != null)
            return defaultValue;

        return _default.ContainsKey(key) ? _default[key] : key;
    }

    internal void SetCurrent(string locale, bool notify = true)
    {
        // The requested locale is saved even if it falls back to English below, so the same locale
        // is tried again on the next launch.
        PlayerPrefs.SetString("Language", locale);

        _currentLocalization = locale;

        // The check loads a single asset at exactly "Localization/<locale>".
        if (GetData(LocalizationPath + _currentLocalization) == null)
            _currentLocalization = "English";

        // Only the current table is reloaded; _default keeps the English data loaded in the
        // constructor.
        _strings = Load(_currentLocalization);

        if (notify)
            NotifyChanged();
    }

    internal void NotifyChanged()
    {
        if (OnChanged != null)
            OnChanged();
    }

    static Dictionary<string, string> Load(string locale)
    {
        var result = new Dictionary<string, string>();

        // Every text asset under the locale folder is merged into one table; when two files share
        // an id, the later file wins.
        var data = Resources.LoadAll<TextAsset>(LocalizationPath + locale);
        Resources.UnloadUnusedAssets();

        foreach (var d in data)
            DoLoad(result, d.text);

        return result;
    }

    static void DoLoad(IDictionary<string, string> result, string data)
    {
        var json = LitJson.JsonMapper.ToObject(data);

        // Each asset must be a JSON array of objects with string "id" and "value" fields.
        foreach (LitJson.JsonData item in json)
        {
            result[(string)item["id"]] = (string)item["value"];
        }
    }

    /// <summary>
    /// Загружает json-файл локализации для указанной локали. 
    /// Относительные пути считаются относительно директории Resources
    /// </summary>
    static TextAsset GetData(string fileName)
    {
        var textAsset = (TextAsset)Resources.Load(fileName);
        Resources.UnloadUnusedAssets();
        return textAsset;
    }

    public static string IdToLocale(string id)
    {
        // Unknown ids fall back to "English".
        if (!IdToLocaleTable.ContainsKey(id))
            return "English";

        return IdToLocaleTable[id];
    }

    public static string LocaleToId(string locale)
    {
        if (!LocaleToIdTable.ContainsKey(locale))
            return "ENG";

        return LocaleToIdTable[locale];
    }

    public static void Check(List<string> supportLocalizations)
    {
        var engDat = Load("English");

        foreach (var loc in supportLocalizations)
        {
            if (loc == "English")
                continue;

            var compareDat = Load(loc);

            // Locales with an empty table are skipped, so a missing folder does not flood the log.
            if (compareDat.Count < 1)
                continue;

            // Each English key that this locale lacks is logged as an error.
            foreach (var key in engDat.Keys.Where(key => !compareDat.ContainsKey(key)))
            {
                Debug.LogError(string.Format("Localization Check: ({0}) {1} not found", loc, key));
            }
        }
    }
}
