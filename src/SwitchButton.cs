/*
 * Draws a two-state switch: each pointer press plays a click sound, flips isEnable, recolors the
 * background and moves the checkmark, then raises onClick. SetState applies a state from code
 * without the sound or the event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SwitchButton : MonoBehaviour, IPointerDownHandler {
    [SerializeField] private RectTransform _checkmark;
    [SerializeField] private float _enableCheckmarkPosX;
    [SerializeField] private float _disableCheckmarkPosX;
    [SerializeField] private Image _background;
    [SerializeField] private Color32 _enableColor;
    [SerializeField] private Color32 _disableColor;
    public UnityEvent onClick = new UnityEvent();

    public bool isEnable { get; private set; }

    #region Monobehaviour functions

    /// <summary>
    /// Fires on press rather than on release, and the state is flipped and redrawn before onClick
    /// runs, so listeners already read the new isEnable.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        AudioManager.instance.PlaySfx (null, "button_click");
        isEnable = !isEnable;
        ChangeState();
        onClick.Invoke();
    }

    #endregion

    public void SetState(bool shouldEnable) {
        isEnable = shouldEnable;
        ChangeState ();
    }

    #region Class implementation

    /// <summary>
    /// Only the x position is taken from the fields; y and z are reset to zero in both branches.
    /// </summary>
    private void ChangeState() {
        if (isEnable) {
            _background.color = _enableColor;
            _checkmark.localPosition = new Vector3 (_enableCheckmarkPosX, 0.0f, 0.0f);
        } else {
            _background.color = _disableColor;
            _checkmark.localPosition = new Vector3 (_disableCheckmarkPosX, 0.0f, 0.0f);
            }
    }

    #endregion

}
