// Stand-in for the Unity engine: UnityEngine.UI controls (Selectable, Button, Toggle, Slider, InputField): values and events.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler
    {
        public Graphic targetGraphic { get; set; }
        public bool interactable { get; set; } = true;

        // Interactable unless a CanvasGroup above it says otherwise.
        public virtual bool IsInteractable()
        {
            if (!interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled)
                {
                    if (!g.interactable)
                    {
                        return false;
                    }
                    if (g.ignoreParentGroups)
                    {
                        break;
                    }
                }
            }
            return true;
        }

        protected override void Awake()
        {
            if (targetGraphic == null)
            {
                targetGraphic = GetComponent<Graphic>();
            }
        }

        public virtual void Select()
        {
            if (EventSystem.current != null && !EventSystem.current.alreadySelecting)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        /// <summary>
        /// This is empty in this stub, so selecting changes no colour or sprite. Unity's Selectable
        /// records that it has the selection and runs its transition to the selected state.
        /// </summary>
        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                _onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        // Setting a new value raises onValueChanged.
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _minValue;
        private float _maxValue = 1f;
        private float _value;

        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                Set(_value);
            }
        }

        public float maxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                Set(_value);
            }
        }

        // Clamped to minValue..maxValue; a change raises onValueChanged.
        public virtual float value
        {
            get { return _value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            // Reversed limits are put in order first, so with min 1 and max 0 a value of 0.5 stays
            // 0.5. Unity clamps with Mathf.Clamp(input, minValue, maxValue), which gives 1 there.
            float v = Mathf.Clamp(input, Math.Min(_minValue, _maxValue), Math.Max(_minValue, _maxValue));
            if (_value == v)
            {
                return;
            }
            _value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard = 0,
            Password = 7,
            Pin = 8
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string _text = string.Empty;

        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public ContentType contentType { get; set; }
        public char asteriskChar { get; set; } = '*';
        public bool isFocused { get; private set; }

        // A change raises onValueChanged and updates the label.
        public string text
        {
            get { return _text; }
            set
            {
                // This stub only drops null characters. Unity also strips newlines and tabs in a
                // single-line field and applies characterLimit and character validation.
                string v = (value ?? string.Empty).Replace("\0", string.Empty);
                if (v == _text)
                {
                    return;
                }
                _text = v;
                UpdateLabel();
                onValueChanged.Invoke(_text);
            }
        }

        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            // Focus is set at once, and no textComponent is needed. Unity returns when
            // textComponent or its font is missing, and it focuses on a later update.
            isFocused = true;
            Select();
        }

        // Ends the edit: onEndEdit is raised with the text, as when the field loses focus.
        public void DeactivateInputField()
        {
            if (!isFocused)
            {
                return;
            }
            isFocused = false;
            onEndEdit.Invoke(_text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            isFocused = true;
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        protected override void Start()
        {
            base.Start();
            UpdateLabel();
        }

        private void UpdateLabel()
        {
            if (textComponent != null)
            {
                textComponent.text = contentType == ContentType.Password || contentType == ContentType.Pin
                    ? new string(asteriskChar, _text.Length)
                    : _text;
            }
            if (placeholder != null)
            {
                placeholder.enabled = _text.Length == 0;
            }
        }
    }
}
