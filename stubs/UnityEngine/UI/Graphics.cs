// Stand-in for the Unity engine: UnityEngine.UI graphics (Graphic, MaskableGraphic, Text, Image): their values, no drawing.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material _defaultMaterial;
        private Material _material;

        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;

        public virtual Material material
        {
            get
            {
                if (_material != null)
                {
                    return _material;
                }
                if (_defaultMaterial == null)
                {
                    _defaultMaterial = new Material(Shader.Find("UI/Default"));
                    _defaultMaterial.name = "Default UI Material";
                }
                return _defaultMaterial;
            }
            set { _material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private string _text = string.Empty;

        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        // No font is rendered: the size is estimated from the longest line, half an em per character.
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in _text.Split('\n'))
                {
                    longest = Math.Max(longest, line.Length);
                }
                return longest * fontSize * 0.5f;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }

        // Sizes the rect to the sprite's pixel size, anchors collapsed, as Unity does.
        public override void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (sprite == null || rt == null)
            {
                return;
            }
            rt.anchorMax = rt.anchorMin;
            // This uses the sprite rect's pixel size unscaled. Unity divides the width and height
            // by the image's pixelsPerUnit (the sprite's pixels per unit over the canvas's
            // reference pixels per unit), so the sizes match only when that ratio is 1.
            rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
}
