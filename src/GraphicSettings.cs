/*
 * Copies the inspector's rim, darken and specular settings into global shader properties, so any
 * shader reading those property names gets the same shared values.
 */
using UnityEngine;

public class GraphicSettings : MonoBehaviour
{
   
    public float RimMultiplier;

    [Range(0,10)]        
    public float RimPower = 5f;
	   
    public Color RimAddColor = Color.black;

    [Range(0,1)]        
    public float DarkenFactor = 0.65f;

    [Range(0,10)]        
	public float DarkenStart = 4.7f;

	[Range(0,20)]        
	public float DarkenEnd = 7.3f;

	[Range(0,20)]        
	public float SpecPosition = 13;

    [Range(0,1)]        
	public float SpecFactor = 0.5f;
   
    /// <summary>
    /// Values are pushed only when the component is enabled, so later edits, even in the inspector,
    /// take effect only after disabling and re-enabling it.
    /// </summary>
    void OnEnable()
    {
       
        Shader.SetGlobalFloat("_RimMultiplier",RimMultiplier) ;
        Shader.SetGlobalFloat("_RimPower", RimPower);
        Shader.SetGlobalColor("_RimAddColor", RimAddColor);
        Shader.SetGlobalFloat("_DarkenFactor", DarkenFactor);
        Shader.SetGlobalFloat("_DarkenStart", DarkenStart);
        Shader.SetGlobalFloat("_DarkenEnd", DarkenEnd);
        Shader.SetGlobalFloat("_SpecPosition", SpecPosition);
        Shader.SetGlobalFloat("_SpecFactor", SpecFactor);
      
    }
}
