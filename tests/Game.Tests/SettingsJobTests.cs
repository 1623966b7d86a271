/*
 * Drives the lobby's settings page through player scripts: tabs, graphics quality, language,
 * music, servers and clearing preferences. Kept preferences are read from PlayerPrefs.txt in a
 * persistent folder, one folder per test. The local Run also requires that the player logged no
 * error. Between cuts the output from one command's echo to a later one, so each assertion sees a
 * single step. Two tests build components directly to check GraphicHandler's first display and
 * QualityLevelAdjust's unsubscribing.
 */
using System;
using System.IO;
using System.Reflection;
using AssetsCore;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// JOBS.md A11, the settings page of the lobby, each job driven through the player against the server stand-in.
/// </summary>
public class SettingsJobTests
{
    /// <summary>
    /// E-mail login followed by a wait. It ends in a line break, so appended commands start on a
    /// new line.
    /// </summary>
    private const string Lobby = StartJobTests.EmailLogin + "wait 2\n";

    private static string Run(string script, string persistent = null)
    {
        string output = StartJobTests.Run(script, persistent);
        Assert.DoesNotContain("[player] error", output);
        return output;
    }

    // The output from one command up to the next one named.
    private static string Between(string output, string from, string to)
    {
        // start is the first echo of from. end is searched from one past start, so to is only
        // found after it, and when to is absent the slice runs to the end. Slicing up to quit
        // relies on the quit that StartJobTests.Run appends. If from never ran, start is -1 and
        // Substring throws.
        int start = output.IndexOf("> " + from);
        int end = output.IndexOf("> " + to, start + 1);
        return output.Substring(start, (end < 0 ? output.Length : end) - start);
    }

    private static string Prefs(string persistent)
    {
        // Each line of the preferences file is type, key and value separated by tabs; i marks an
        // integer and f a float.
        return File.ReadAllText(Path.Combine(persistent, "PlayerPrefs.txt"));
    }

    [Fact]
    public void TabsShowTheirPanels()
    {
        string output = Run(Lobby + @"
show PageHandler
click PageHandler._rulesImage
show PageHandler
click PageHandler._settingsImage
click SettingsHandler._graphicImage
show PageHandler");

        // The settings tab is open at first, with the sound panel showing and no rules panel.
        string first = Between(output, "show PageHandler", "click PageHandler._rulesImage");
        Assert.Contains("_settingsPanel/_soundPanel/Music: Music", first);
        Assert.DoesNotContain("_rulesPanel/", first);
        string rules = Between(output, "click PageHandler._rulesImage", "click PageHandler._settingsImage");
        Assert.Contains("_rulesPanel/", rules);
        Assert.DoesNotContain("_settingsPanel/", rules);
        string graphic = Between(output, "click SettingsHandler._graphicImage", "quit");
        Assert.Contains("_graphicPanel/_highButton/Text: High", graphic);
        Assert.DoesNotContain("_soundPanel/", graphic);
    }

    [Fact]
    public void GraphicsQualityIsAppliedAndKept()
    {
        string persistent = PlayerRun.NewFolder();
        string output = Run(Lobby + @"
click SettingsHandler._graphicImage
show GraphicHandler
click GraphicHandler._highButton
wait 1
show GraphicHandler
click GraphicHandler._lowButton
wait 1
show GraphicHandler", persistent);

        // Before any choice, the shown quality is Medium (Quality1).
        Assert.Contains("Quality1: Medium quality", Between(output, "show GraphicHandler", "click GraphicHandler._highButton"));
        string high = Between(output, "click GraphicHandler._highButton", "click GraphicHandler._lowButton");
        Assert.Contains("Quality2: High quality", high);
        // Only the chosen level's label is shown.
        Assert.DoesNotContain("Quality1:", high);
        Assert.Contains("Quality0: Low quality", Between(output, "click GraphicHandler._lowButton", "quit"));
        Assert.Contains("i\tGraphicsQuality\t0\n", Prefs(persistent));
    }

    [Fact]
    public void GraphicsPanelShowsSavedQualityBeforeTheManagerStarts()
    {
        // In one scene every Awake runs before any Start, where GraphicManager.instance is set.
        PlayerPrefs.SetInt("GraphicsQuality", 2);
        // The panel is kept inactive while the loop gives each RadioButton child an Image as
        // targetGraphic and a Text child.
        var panel = new GameObject("_graphicPanel");
        panel.SetActive(false);
        panel.AddComponent<GraphicHandler>();
        foreach (Transform button in panel.transform)
        {
            button.GetComponent<RadioButton>().targetGraphic = button.gameObject.AddComponent<Image>();
            new GameObject("Text").AddComponent<Text>().transform.SetParent(button, false);
        }
        // Activating the panel with the saved quality of 2 must check _highButton even though
        // GraphicManager has not started.
        panel.SetActive(true);

        Assert.True(panel.transform.Find("_highButton").GetComponent<RadioButton>().isOn);
    }

    [Fact]
    public void QualityLabelShownAgainLeavesNoHandlerWhenDestroyed()
    {
        // The level-0 label is first shown while the level is 1. The level is then changed to 0
        // and the change message broadcast, before the label is destroyed immediately.
        GraphicManager.QualityLevel = 1;
        var label = new GameObject("Quality0");
        label.SetActive(false);
        var adjust = label.AddComponent<QualityLevelAdjust>();
        adjust.QualityLevel = "0";
        label.SetActive(true);
        GraphicManager.QualityLevel = 0;
        MessageSystem.Send("QualityLevelWasChanged");
        UnityEngine.Object.DestroyImmediate(label);

        // Reads the private static OnMessage delegate; none of its targets may be the destroyed
        // component. With no subscribers the field is null and an empty array is checked instead.
        var handlers = (Action<string>)typeof(MessageSystem).GetField("OnMessage", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.DoesNotContain(handlers?.GetInvocationList() ?? new Delegate[0], d => d.Target == adjust);
    }

    [Fact]
    public void LanguageSwitchReloadsCatalogueAndTexts()
    {
        string output = Run(Lobby + @"
show MainPage
click SettingsHandler._languageImage
click LanguageHandler._rusImage
wait 10
show PageHandler
show MainPage
click LanguageHandler._engImage
wait 10
show MainPage");

        Assert.Contains("Canvas/MainPage/Play/Text: Play", Between(output, "show MainPage", "click SettingsHandler._languageImage"));
        string russian = Between(output, "click LanguageHandler._rusImage", "click LanguageHandler._engImage");
        // Switching language fetches the Russian catalogue over HTTP.
        Assert.Contains("http GET /nginx/Release/Content/gamedata_client_live_RUS.xml -> 200", russian);
        Assert.Contains("Canvas/MainPage/Play/Text: Играть", russian);
        Assert.Contains("_settingsPanel/Language/Text: Язык", russian);
        // Switching back restores the English text.
        Assert.Contains("Canvas/MainPage/Play/Text: Play", Between(output, "click LanguageHandler._engImage", "quit"));
    }

    [Fact]
    public void MusicPlaysThroughBassWithVolumesAndStyle()
    {
        string persistent = PlayerRun.NewFolder();
        // Unmutes, sets music to 0.5, picks the trap style, sets SFX to -20 and mutes again. The
        // script then tries the music slider and the ambient button, both of which are expected to
        // refuse while muted.
        string output = Run(Lobby + @"
click SoundHandler._muteSwitch
wait 1
type SoundHandler._sliderMusic 0.5
click SoundHandler._trapButton
wait 1
type SoundHandler._sliderSFX -20
click SoundHandler._muteSwitch
wait 1
type SoundHandler._sliderMusic 0.9
click SoundHandler._ambientButton", persistent);

        Assert.Contains("[bass] init: device -1, 44100 Hz", output);
        Assert.Contains("[bass] stream 1: http://mubert.com:49995/1225_", Between(output, "click SoundHandler._muteSwitch", "type SoundHandler._sliderMusic 0.5"));
        // A slider value of 0.5 is applied to the channel as 50%.
        Assert.Contains("[bass] channel 1 attribute 2: 50%", output);
        string trap = Between(output, "click SoundHandler._trapButton", "type SoundHandler._sliderSFX");
        Assert.Contains("[bass] stream 1: http://mubert.com:49995/1500_", trap);
        Assert.Contains("[bass] channel 1 plays at volume 50%", trap);
        Assert.Contains("[bass] channel 1 stops", Between(output, "type SoundHandler._sliderSFX", "type SoundHandler._sliderMusic 0.9"));
        Assert.Contains("_sliderMusic is not active or not interactable, nothing happens", output);
        Assert.Contains("_ambientButton is not interactable, nothing happens", output);
        string prefs = Prefs(persistent);
        // The kept state is the mute flag 1, the trap style, and both volumes as floats.
        foreach (string kept in new[] { "i\tisMusicMute\t1\n", "i\tmusicStyle\t1500\n", "f\tmusicVolume\t0.5\n", "f\tsfxVolume\t-20\n" })
            Assert.Contains(kept, prefs);

        // a muted start: unmuting plays at the saved volume
        string again = Run("until MainPage 60\nwait 2\nclick SoundHandler._muteSwitch\nwait 1", persistent);
        // The second run shares the folder, so it starts muted and plays at the kept 0.5 once
        // unmuted.
        Assert.Contains("[bass] channel 1 plays at volume 50%", again);
        Assert.Contains("f\tmusicVolume\t0.5\n", Prefs(persistent));
    }

    [Fact]
    public void ServersTabSwitchesToTestServers()
    {
        // Choosing the test servers logs out. The login steps are reused from Lobby, starting at
        // the line break before the Email line, so that line begins a fresh command.
        string output = Run(Lobby + @"
click PageHandler._serversImage
click SrvHandler.prodBtn
click SrvHandler.testBtn
until LoginPage 30" + Lobby.Substring(Lobby.IndexOf("type LoginPage.Email") - 1) + @"
click SettingsHandler._languageImage
click LanguageHandler._rusImage
wait 10");

        // The production button refuses the click; only the test button acts.
        Assert.Contains("click: SrvHandler.prodBtn is not interactable, nothing happens", output);
        Assert.Contains("Logout", Between(output, "click SrvHandler.testBtn", "until LoginPage"));
        // After the switch, the catalogue comes from the test server in the language chosen.
        Assert.Contains("https://test.gamedata.example/nginx/Release/Content/gamedata_client_test_RUS.xml", output);
        Assert.Contains("http GET /nginx/Release/Content/gamedata_client_test_RUS.xml -> 200", output);
    }

    [Fact]
    public void ClearedPreferencesMakeTheNextStartAFirstRun()
    {
        string persistent = PlayerRun.NewFolder();
        Run(Lobby + @"
click SettingsHandler._asImage
click SettingsHandler._advanceSettings[ClearPreferences]
wait 1", persistent);

        // A new run on the same folder returns to character creation, and no saved e-mail appears
        // in the output.
        string again = Run("until CreateCharacterDialog 60", persistent);

        Assert.Contains("ResultCode: 120", again);
        Assert.DoesNotContain("player@test.example", again);
    }
}
