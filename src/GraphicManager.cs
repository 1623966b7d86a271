/*
 * Keeps the graphics quality level in PlayerPrefs and derives static texture size limits from it.
 * Start makes the first instance the static one and applies the saved level. SetQuality applies a
 * level to Unity, saves it, enables the matching global shader keyword and broadcasts
 * QualityLevelWasChanged.
 */
using UnityEngine;

public class GraphicManager : MonoBehaviour {
    public static GraphicManager instance = null;
    //для статического доступа
    public static int QualityLevel = 1;
    public static int MaxAtlasSize = 1024;
    public static int CombinerMaxTextureSize = 512;
    public static int TattooMaxTextureSize = 512;

    private static string[] QualityKeywords = { "LOW_QUALITY", "MEDIUM_QUALITY", "HIGH_QUALITY" };
    
    public static int qualityValue
    {
        get
        {
            return PlayerPrefs.GetInt("GraphicsQuality", 1);
        }
    }

    public void SetQuality(int value)
    {
        QualitySettings.SetQualityLevel(value);
        PlayerPrefs.SetInt("GraphicsQuality", value);
        SetQualitySettings(value);
    }

    private void Start()
    {
        if(instance == null)
            instance = this;
        else if(instance != this)
            Destroy(gameObject);

        QualitySettings.SetQualityLevel(qualityValue);
        SetQuality(qualityValue);
    }

    private void SetQualitySettings(int qualityLevel)
    {
        foreach (string keyword in QualityKeywords)
        {
            Shader.DisableKeyword(keyword);
        }
        // All three keywords are cleared first, so only the chosen one stays enabled. qualityLevel
        // indexes this three-entry array, so it must be 0 to 2.
        Shader.EnableKeyword(QualityKeywords[qualityLevel]);

        // For example, level 2 gives 256 * 4 = 1024, and half of that, 512, for combiner and
        // tattoo textures.
        MaxAtlasSize = 256*(int) Mathf.Pow(2, qualityLevel);
        CombinerMaxTextureSize = MaxAtlasSize/2;
        TattooMaxTextureSize = MaxAtlasSize/2;

        QualityLevel = qualityLevel;
        AssetsCore.MessageSystem.Send("QualityLevelWasChanged", null);
    }
}
