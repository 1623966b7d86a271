/*
 * Three radio buttons select graphics quality. Awake wires them to levels 0, 1 and 2 and checks
 * the button that matches GraphicManager.qualityValue; a value outside 0 to 2 leaves every button
 * unchecked.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicHandler : MonoBehaviour
{
    [SerializeField] private RadioButton _lowButton;
    [SerializeField] private RadioButton _midButton;
    [SerializeField] private RadioButton _highButton;

    private int _value;

    public void SetQuality(int value)
    {
        _value = value;
        // The change is applied 0.1 s later through Invoke by method name. If the user clicks
        // twice within that delay, both pending calls apply the latest _value.
        Invoke("SetQualityInvoke", 0.1f);
    }

    private void Awake()
    {
        _lowButton.onClick.AddListener(() =>
        {
            SetQuality(0);
        });
        _midButton.onClick.AddListener(() =>
        {
            SetQuality(1);
        });
        _highButton.onClick.AddListener(() =>
        {
            SetQuality(2);
        });

        switch (GraphicManager.qualityValue)
        {
            case 0:
                _lowButton.Checked(true);
                break;
            case 1:
                _midButton.Checked(true);
                break;
            case 2:
                _highButton.Checked(true);
                break;
        }
    }

    private void SetQualityInvoke()
    {
        GraphicManager.instance.SetQuality(_value);
    }
}
