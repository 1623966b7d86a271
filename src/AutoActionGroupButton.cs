using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Auto action group button.
/// </summary>
public class AutoActionGroupButton : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// The pressed.
    /// </summary>
    bool _pressed = false;

    /// <summary>
    /// The enabled.
    /// </summary>
    public Sprite Enabled;

    /// <summary>
    /// The disabled.
    /// </summary>
    public Sprite Disabled;

    public Image Image;

    public Image line;

    public Text[] texts;

    /// <summary>
    /// The on click.
    /// </summary>
    public UnityEngine.Events.UnityEvent OnClick = new UnityEngine.Events.UnityEvent();

    /// <summary>
    /// The on reset.
    /// </summary>
    public UnityEngine.Events.UnityEvent OnReset = new UnityEngine.Events.UnityEvent();

    private float _enabled;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // Starts unpressed: white text and line with the Disabled sprite.
        AssetsCore.MessageSystem.OnMessage += OnMessage;
        foreach(Text t in texts)
        {
            t.color = Color.white;
        }
        if(line)
        {
            line.color = Color.white;
        }
        Image.sprite = Disabled;
    }

    private void OnDestroy()
    {
        AssetsCore.MessageSystem.OnMessage -= OnMessage;
    }

    /// <summary>
    /// Verifies if besides this object somenone is clicked on Auto Action
    /// </summary>
    private void OnMessage(string msg)
    {
        // A reset from any button, this one included, turns every button in the group off.
        if (msg == "AutoActionReset")
        {
            Off();
            _pressed = false;
        }

        // AutoActionOn turns off every receiver, including the sender. The sender marks itself
        // pressed again and repaints with On() after Send.
        if (msg == "AutoActionOn")
        {
            Off();
            _pressed = false;
        }
    }

    /// <summary>
    /// Pointer click callback
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        // change action
        _pressed = !_pressed;

        // redraw
        if (_pressed)
        {
            // The broadcast goes out before On(), so the other buttons are cleared first and this
            // one is highlighted last.
            AssetsCore.MessageSystem.Send("AutoActionOn", null);
            _pressed = true;
            OnClick.Invoke();
            On();
        }
        else
        {
            // Runs OnReset listeners and broadcasts the reset to the whole group.
            AssetsCore.MessageSystem.Send("AutoActionReset", null);
            OnReset.Invoke();
            Off();
        }
    }

    private void On()
    {
        Image.sprite = Enabled;
        foreach (Text t in texts)
        {
            t.color = Color.black;
        }
        if (line)
        {
            line.color = Color.black;
        }
    }

    private void Off()
    {
        Image.sprite = Disabled;
        foreach (Text t in texts)
        {
            t.color = Color.white;
        }
        if (line)
        {
            line.color = Color.white;
        }
    }
}
