/*
 * Calls DisplayPage on the dialog each time this object is enabled.
 */
using UnityEngine;

public class CanvasMEssageActive : MonoBehaviour
{
    [SerializeField] private BuyMoneyDialog _buyMoneyDialog;

    private void OnEnable()
    {
        _buyMoneyDialog.DisplayPage();
    }
}
