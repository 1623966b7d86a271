/*
 * Shows a countdown by setting a slider to the given value and colouring its fill from a gradient
 * sampled at that same value.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerHandler : MonoBehaviour {	
	[SerializeField] private Slider _slider;
	[SerializeField] private Image _fillImage;
	[SerializeField] private Gradient _color;

	public bool isInitialized{ get; private set;}
	
	public void UpdateTimer(float value, string text)
	{
		_slider.value = value;
		// Gradient.Evaluate takes a 0–1 position, so value is expected in that range; 0.5 gives
		// the mid-gradient colour.
		_fillImage.color = _color.Evaluate(value);
	}
}
