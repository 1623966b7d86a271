/*
 * Each frame tints the Image with the gradient colour at its current fill amount, from 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillTimerColor : MonoBehaviour
{
	private Image _img;
	[SerializeField]
	private Gradient _gr;

	private void Awake()
	{
		_img = GetComponent<Image>();
	}

	private void Update()
	{
		_img.color = _gr.Evaluate(_img.fillAmount);
	}
}
