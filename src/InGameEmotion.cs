/*
 * Only holds UI references: icon, button, lock object and two labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameEmotion : MonoBehaviour
{
	public Image Icon;
	public Button Button;
	public GameObject Lock;
	public Text Price;
	public Text Name;
}
