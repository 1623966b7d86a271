using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// Main Menu button sfx.
/// </summary>
public class ButtonSound : MonoBehaviour, IPointerClickHandler
{
	/// <summary>
	/// Any click on this object plays the click sound on the main camera source.
	/// </summary>
	public void OnPointerClick (PointerEventData eventButton)
    {
		// play click
		AudioManager.instance.PlaySfx(null,"button_click");
    }


}
