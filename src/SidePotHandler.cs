/*
 * Shows the side-pot amount in the current table rule's currency, or hides the widget when the
 * amount is zero or less.
 */
using Net.Protocol;
using UnityEngine;
using UnityEngine.UI;

public class SidePotHandler : MonoBehaviour
{
    [SerializeField]
    private Text _value;

    [SerializeField]
    private Image _icon;

    public void SetSidePot(long value)
    {
        if (value <= 0)
        {
            _value.text = string.Empty;
            gameObject.SetActive(false);
            return;
        }

        // A currency outside these three cases leaves the previous text in place but still shows
        // the widget.
        switch (Client.CurrentRule.Currency)
        {
            case GameCurrency.Chip:
                _value.text = MoneyUtil.Format(value, GameCurrency.Chip);
                break;
            case GameCurrency.Gold:
                _value.text = MoneyUtil.Format(value, GameCurrency.Gold);
                break;
            case GameCurrency.Rfp:
                _value.text = MoneyUtil.Format(value, GameCurrency.Rfp);
                break;
        }
        gameObject.SetActive(true);
    }
}
