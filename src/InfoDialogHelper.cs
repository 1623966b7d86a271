/*
 * Lets a UI event show an info dialog with the USEFUL icon for the given localization key.
 */
using UnityEngine;

public class InfoDialogHelper : MonoBehaviour
{
    public void Show(string text)
    {
        InfoDialog.Show(text, InfoDialog.EIcon.USEFUL);
    }
}
