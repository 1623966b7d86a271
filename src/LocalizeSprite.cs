/*
 * Shows the sprite that matches the current locale on this GameObject's Image. It refreshes on
 * Awake and on each OnChanged until the object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocalizeSprite : MonoBehaviour
{
    public string Key;

    [SerializeField]
    List<Sprite> _sprites;

    void Awake()
    {
        // An empty Key falls back to the GameObject's name.
        if (string.IsNullOrEmpty(Key))
            Key = name;

        UpdateSprite();

        Localization.OnChanged += UpdateSprite;
    }

    void OnDestroy()
    {
        Localization.OnChanged -= UpdateSprite;
    }

    public void UpdateSprite()
    {
        var image = GetComponent<Image>();

        if (image != null)
        {
            // Example: Key "Logo" under Russian looks for "LogoRUS". If no sprite matches, the
            // current sprite stays.
            var spritename = Key + Localization.CurrentId;

            foreach (var sprite in _sprites)
            {
                if (sprite.name == spritename)
                {
                    image.sprite = sprite;
                    return;
                }
            }
        }
    }

}
