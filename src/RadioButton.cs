/*
 * A Toggle that acts as a radio button: a click can switch it on but never off. Its label and
 * graphic colours follow its checked and enabled state. Awake caches the label and recolours on
 * every value change; Checked and Enable set the state and recolour directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RadioButton : Toggle, IPointerClickHandler
{
    Text label;

    public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();


    public void OnPointerClick(PointerEventData eventData)
    {
        // Ignores clicks on a disabled or already checked button, so onClick fires only when a
        // click actually checks it.
        if (interactable && !isOn)
        {
            AudioManager.instance.PlaySfx(null, "button_click");
            isOn = true;
            onClick.Invoke();
        }

    }

    public void Checked(bool isChecked)
    {
        isOn = isChecked;

        // Looked up lazily so this works before label has been cached.
        if (label == null)
        {
            label = GetComponentInChildren<Text>();
        }

        if (isOn)
        {
            label.color = Color.white;
            targetGraphic.color = new Color32(92, 65, 254, 255);
        }
        else
        {
            label.color = new Color32(130, 137, 158, 255);
            targetGraphic.color = new Color32(130, 137, 158, 255);
        }
    }

    public void Enable(bool isEnable)
    {
        interactable = isEnable;

        if (label == null)
        {
            label = GetComponentInChildren<Text>();
        }

        // The checked colours show only when the button is both on and interactable, so a disabled
        // button looks unchecked.
        if (isOn && interactable)
        {
            label.color = Color.white;
            targetGraphic.color = new Color32(92, 65, 254, 255);
        }
        else
        {
            label.color = new Color32(130, 137, 158, 255);
            targetGraphic.color = new Color32(130, 137, 158, 255);
        }
    }

    private void Awake()
    {
        base.Awake();

        if (label == null)
        {
            label = GetComponentInChildren<Text>();
        }

        onValueChanged.AddListener(b =>
        {
            ChangeColors();
        });
    }

    void ChangeColors()
    {
        if (isOn)
        {
            label.color = Color.white;
            targetGraphic.color = new Color32(92, 65, 254, 255);
        }
        else
        {
            label.color = new Color32(130, 137, 158, 255);
            targetGraphic.color = new Color32(130, 137, 158, 255);
        }
    }
}
