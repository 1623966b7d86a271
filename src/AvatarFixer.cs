/*
 * Adjusts an Image's material so that a non-square sprite texture is sampled as a centred square
 * crop.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarFixer : MonoBehaviour {

    public AvatarFixer()
    {

    }

	public static void FixRatio(Image img)
    {
		Vector2 scale = new Vector2 (1, 1);
		Vector2 offset = new Vector2 (0, 0);
		Material material;
		Texture2D spriteTexture = img.sprite.texture;

		if (spriteTexture == null)
			return;		

		// A texture wider than tall is cropped horizontally: 200x100 gives scale (0.5,1) and
		// offset (0.25,0). A taller texture is cropped vertically the same way, and a square one
		// uses the whole texture.
		if (spriteTexture.width > spriteTexture.height) {
			scale = new Vector2 ((float)spriteTexture.height / (float)spriteTexture.width, 1.0f);
			offset = new Vector2((1.0f - scale.x) * 0.5f, 0.0f);
		} else if (spriteTexture.width < spriteTexture.height) {
			scale = new Vector2 (1.0f, (float)spriteTexture.width / (float)spriteTexture.height);
			offset = new Vector2 (0.0f, (1.0f - scale.y) * 0.5f);
		} else {
			scale = Vector2.one;
			offset = Vector2.zero;
		}

		// A material copy is made only when the values differ, so repeat calls for the same
		// texture do not copy again.
		if (img.material.mainTextureOffset != offset || img.material.mainTextureScale != scale)
        {
		    material = Instantiate (img.material);
			material.mainTextureScale = scale;
			material.mainTextureOffset = offset;
		    img.material = material;
        }        
    }
}
