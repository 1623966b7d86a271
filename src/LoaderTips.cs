/*
 * Shows a loading tip in its Text. A key sent with a "Loader" message is translated, shown and
 * kept for the next enable. Otherwise each enable shows a random localization key starting with
 * "Tips." in upper case.
 */
using System;
using AssetsCore;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LoaderTips : MonoBehaviour
{
    private string _tips;

    private void Awake()
    {
        // Picks up a "Loader" message that MessageSystem.Message still holds from before this
        // component subscribed.
        if (MessageSystem.Message == "Loader")
        {
            OnMessage("Loader");
        }

        MessageSystem.OnMessage += OnMessage;
    }

    private void OnDestroy()
    {
        MessageSystem.OnMessage -= OnMessage;
    }

    private void OnMessage(string msg)
    {
        if (msg != "Loader")
            return;

        var data = MessageSystem.Data as string;
        if (data != null)
        {
            GetComponent<Text>().text = _tips = LocalizationUtil.Tr(data);
        }
    }

    private void OnEnable()
    {
        if (_tips != null)
        {
            GetComponent<Text>().text = _tips;
            // A supplied tip is shown only once; after that, enables go back to random tips.
            _tips = null;
        }
        else
        {
            // If no "Tips." keys exist, the text is left unchanged.
            var tips = Localization.Keys.FindAll(it => it.StartsWith("Tips."));
            if (tips.Count > 0)
            {
                GetComponent<Text>().text = LocalizationUtil.Tr(ShuffleUtil.RandomGet(tips)).ToUpper();
            }
        }
    }
}
