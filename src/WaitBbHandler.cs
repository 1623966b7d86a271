/*
 * A toggle with a visible check mark. Check flips isChecked and shows _checkMark only while it is
 * true. Awake starts it unchecked.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitBbHandler : MonoBehaviour
{
    [SerializeField]
    private Image _checkMark;

    public bool isChecked { get; private set; }

    public void Check()
    {
        if (isChecked)
        {
            isChecked = false;
            _checkMark.gameObject.SetActive(isChecked);
        }
        else
        {
            isChecked = true;
            _checkMark.gameObject.SetActive(isChecked);
        }
    }

    void Awake()
    {
        isChecked = false;
        _checkMark.gameObject.SetActive(isChecked);
    }
}
