/*
 * Fills a Text, and a TextMesh if one is also present, from a localization key, using the object's
 * name when Key is empty. It refreshes whenever Localization.OnChanged fires. Each pair in
 * RepleaceElements is applied in list order as a plain substring replace.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class Repleacer : MonoBehaviour
{
    public string Key;
    [SerializeField]
    private List<Repleace> RepleaceElements;

    [System.Serializable]
    private struct Repleace
    {
        public string oldChar;
        public string newChar;
    }

    #region Unity

    private void Awake()
    {
        if (string.IsNullOrEmpty(Key))
        {
            Key = this.name;
        }

        UpdateText();
        Localization.OnChanged += UpdateText;
    }

    private void Reset()
    {
        Key = this.name;
    }

    private void OnDestroy()
    {
        Localization.OnChanged -= UpdateText;

    }
    #endregion

    public void UpdateText()
    {
        // Unknown keys leave the current text untouched.
        if (!Localization.HasKey(Key)) { return; }

        var text = this.GetComponent<Text>();
        if (text != null)
        {
            var loc = Localization.Get(Key);
            if (RepleaceElements != null)
            {
                foreach (var pair in RepleaceElements)
                {
                    loc = loc.Replace(pair.oldChar, pair.newChar);
                }
            }

            // Only the Text has the &#10; entity turned into a newline; the TextMesh copy does
            // not.
            loc = loc.Replace("&#10;", "\n");
            text.text = loc;
        }

        var mesh = this.GetComponent<TextMesh>();
        if (mesh)
        {
            var loco = Localization.Get(Key);
            if (RepleaceElements != null)
            {
                foreach (var pair in RepleaceElements)
                {
                    loco = loco.Replace(pair.oldChar, pair.newChar);
                }
            }
            mesh.text = loco;
        }
    }
}
