/*
 * A toggle that can keep its state in PlayerPrefs under _key, where a stored key means off and a
 * missing key means on. Turning on deletes the key and raises OnClick. Turning off writes the key,
 * raises OnReset and, when a parent group is set, broadcasts the group's off message so
 * SwitchToggleGroup can react.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class SwitchToggle : MonoBehaviour, IPointerDownHandler {
    [SerializeField] private Image _frame;
    [SerializeField] private Image _background;
    [SerializeField] private Text _label;
    [SerializeField] private Color32 _enableColor;
    [SerializeField] private Color32 _disableColor;
    [SerializeField] private bool _isEnable;
    [SerializeField] private SwitchToggleGroup _ParentGroup;
    [SerializeField] private string _key;
    public UnityEvent OnClick = new UnityEvent ();
    public UnityEvent OnReset = new UnityEvent ();

    /// <summary>
    /// A null or empty key makes the toggle non-persistent, and then Start leaves the inspector
    /// value of _isEnable and the visuals as they are.
    /// </summary>
    public bool IsStorable { get { return !string.IsNullOrEmpty (_key); } }
    public bool isEnable { get { return _isEnable; } }

    #region Monobehaviour functions

    void Start () {
        if (IsStorable) {
            // Presence of the key means off, so a first run with nothing stored starts on; the On
            // or Off call here also raises its event.
            _isEnable = !PlayerPrefs.HasKey (_key);
            if (_isEnable)
                On ();
            else Off ();
        }
    }

    public void OnPointerDown (PointerEventData eventData) {
        AudioManager.instance.PlaySfx (null, "button_click");
        _isEnable = !_isEnable;
        if (_isEnable)
            On ();
        else
            Off ();
    }

    #endregion

    /// <summary>
    /// Turns on without the click sound and goes through On, which sends no group message, so
    /// calling it from a group handler does not re-trigger the group.
    /// </summary>
    public void SetOn () {
        _isEnable = true;
        On ();
    }

    #region Class implementation

    private void On () {
        if (_background != null)
            _background.color = _enableColor;
        if (_label != null)
            _label.color = _enableColor;
        _frame.gameObject.SetActive (true);
        if (IsStorable)
            PlayerPrefs.DeleteKey (_key);
        OnClick.Invoke ();
    }

    private void Off () {
        if (_background != null)
            _background.color = _disableColor;
        if (_label != null)
            _label.color = _disableColor;
        _frame.gameObject.SetActive (false);
        if (_ParentGroup != null)
            AssetsCore.MessageSystem.Send (_ParentGroup.groupName + "SwitchToggleOff", null);
        if (IsStorable)
            PlayerPrefs.SetInt (_key, 1);
        OnReset.Invoke ();
        }

    #endregion

}
