/*
 * A modal message window is opened through the static Show or ShowEx. Each one finds the instance,
 * closes it first, stores the args and callbacks, and calls DoShow. DoShow localizes the title and
 * an optional description, picks the icon and button label, logs an analytics event and shows the
 * window. Next runs the action callback and then closes; DoClose runs the close callback and
 * clears both, so each callback fires at most once per showing.
 */
using System;
using System.Collections.Generic;
using AssetsCore;
using UnityEngine;
using UnityEngine.UI;

public class InfoDialog : Window
{
    [Serializable]
    public class InfoDialogIcon
    {
        public EIcon iconType;
        public Sprite iconSprite;
    }

    public Image Icon;
    public Text Title;
    public Text Description;

    public List<InfoDialogIcon> Icons;

    [SerializeField]
    private Text _buttonLabel;

    private Action _callback;
    private Action _closeCallback;

    private object[] _args;

    public enum EIcon
    {
        INFO, WARNING, USEFUL
    }

    private void DoShow(string text, EIcon icon, string buttonText)
    {
        // Escaped angle-bracket entities in translations are turned back into < and > so that
        // rich-text tags render.
        var title = LocalizationUtil.Tr(text, _args).Replace("&#60;", "<").Replace("&#62;", ">");
        Title.text = title;

        // If several entries share an icon type, the last one wins. If no entry matches, the
        // previous sprite stays.
        foreach (var infoDialogIcon in Icons)
        {
            if (infoDialogIcon.iconType == icon)
            {
                Icon.sprite = infoDialogIcon.iconSprite;
            }
        }

        AppsFlyer.trackEvent("InfoDialog", text);

        // The description comes from the key text + ".Description" when that key exists; otherwise
        // it is cleared.
        var descriptionKey = text + ".Description";
        if (Localization.HasKey(descriptionKey))
        {
            var desc = LocalizationUtil.Tr(descriptionKey, _args).Replace("&#60;", "<").Replace("&#62;", ">");
            Description.text = desc;
        }
        else
        {
            Description.text = string.Empty;
        }

        // Only null falls back to the localized "Mobile.Next" label; an empty string is kept as
        // is.
        if (buttonText != null)
        {
            _buttonLabel.text = buttonText;
        }
        else
        {
            _buttonLabel.text = Localization.Get("Mobile.Next");
        }

        Show();
    }

    public void Next()
    {
        // The check is skipped when the action and close callbacks are the same delegate, because
        // Close will run that delegate through DoClose.
        if (_callback != null  && _callback != _closeCallback)
        {
            _callback();
            _callback = null;
        }

        Close();
    }

    protected override void DoClose()
    {
        if (_closeCallback != null)
        {
            _closeCallback();
            _closeCallback = null;
        }

        _callback = null;
    }

    public static void Show(string text, EIcon icon = EIcon.INFO, string buttonText = null, Action callback = null, params object[] args)
    {
        Util.FindObjectOfType<InfoDialog>(n =>
        {
            // Closing first fires and clears the previous showing's close callback before the new
            // values are stored. This means Show leaves no close callback set.
            n.Close();
            n._args = args;
            n._callback = callback;
            n.DoShow(text, icon, buttonText);
        });
    }

    public static void ShowEx(string text, EIcon icon, string buttonText = null, Action callback = null, Action closeCallback = null, params object[] args)
    {
        Util.FindObjectOfType<InfoDialog>(n =>
        {
            n.Close();
            n._args = args;
            n._callback = callback;
            n._closeCallback = closeCallback;
            n.DoShow(text, icon, buttonText);
        });
    }
}
