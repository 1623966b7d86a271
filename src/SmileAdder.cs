/*
 * Appends a smiley code to the end of the input field's text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmileAdder : MonoBehaviour
{
    public InputField Input;

    public void Smile(string smileCode)
    {
        Input.text += smileCode;
    }
}
