/*
 * Fills a UI Text and/or a TextMesh on this GameObject with Key's translation in the chosen letter
 * case. It runs at Awake and again on each locale change, and unsubscribes in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LocalizeText : MonoBehaviour
{
    public string Key;
    enum ECase
    {
        DEFAUL,
        LOWER,
        UPPER,
        TITLE,
    }

    [SerializeField]
    private ECase LocalizeCase;

    void Awake()
    {
        // An empty Key falls back to the GameObject's name.
        if (string.IsNullOrEmpty(Key))
            Key = name;
        
        UpdateText();

        Localization.OnChanged += UpdateText;
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, so Key starts as the
    /// object name.
    /// </summary>
    void Reset()
    {
        Key = name;
    }

    void OnDestroy()
    {
        Localization.OnChanged -= UpdateText;
    }

    public void UpdateText()
    {
        // Keys absent from both tables leave the existing text untouched instead of showing the
        // raw key.
        if (!Localization.HasKey(Key))
            return;

        var text = GetComponent<Text>();

        if (text != null)
        {
            switch (LocalizeCase)
            {
                case ECase.DEFAUL:
                    text.text = Localization.Get(Key);
                    break;

                case ECase.LOWER:
                    // ToLower and ToUpper use the current culture's casing rules.
                    text.text = Localization.Get(Key).ToLower();
                    break;

                case ECase.UPPER:
                    text.text = Localization.Get(Key).ToUpper();
                    break;

                case ECase.TITLE:
                    text.text = StirngFormatUtil.ToTitleCase(Localization.Get(Key));
                    break;
            }
        }

        // Both components are handled independently, so an object carrying both gets the same text
        // in each.
        var mesh = GetComponent<TextMesh>();

        if (mesh)
        {
            switch (LocalizeCase)
            {
                case ECase.DEFAUL:
                    mesh.text = Localization.Get(Key);
                    break;

                case ECase.LOWER:
                    mesh.text = Localization.Get(Key).ToLower();
                    break;

                case ECase.UPPER:
                    mesh.text = Localization.Get(Key).ToUpper();
                    break;

                case ECase.TITLE:
                    mesh.text = StirngFormatUtil.ToTitleCase(Localization.Get(Key));
                    break;
            }
        }
    }
}
