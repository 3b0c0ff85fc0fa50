// Stand-in for the Unity engine's events and UI (UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.UI):
// UI components are plain holders of their state whose events fire. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// Each UnityEvent keeps a list of runtime listeners and invokes a copy of it, so listeners
    /// added or removed during a call take effect from the next call. The UI classes hold their
    /// state in fields. Toggle, Slider and InputField raise onValueChanged only when a set changes
    /// the stored value, and Slider reclamps its value whenever minValue or maxValue is set.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_calls = new List<Delegate>();
        public void RemoveAllListeners() => m_calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_calls.Add(call);
        public void RemoveListener(UnityAction call) => m_calls.Remove(call);
        public void Invoke() { foreach (UnityAction c in m_calls.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_calls.Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in m_calls.ToArray()) c(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => m_calls.Add(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> c in m_calls.ToArray()) c(arg0, arg1); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        [field: SerializeField] public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : Graphic
    {
        [SerializeField] float m_FillAmount = 1;
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public bool fillClockwise { get; set; } = true;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : Graphic
    {
        [field: SerializeField] public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        /// <summary>
        /// Does nothing here; in Unity it makes this the selected object of the current
        /// EventSystem.
        /// </summary>
        public virtual void Select() { }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn != value) { m_IsOn = value; onValueChanged.Invoke(value); } }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [field: SerializeField] public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        [SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        public float value
        {
            get => m_Value;
            set { float v = Mathf.Clamp(value, m_MinValue, m_MaxValue); if (v != m_Value) { m_Value = v; onValueChanged.Invoke(v); } }
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [field: SerializeField] public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        [field: SerializeField] public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        [SerializeField] string m_Text = "";
        public string text
        {
            get => m_Text;
            set { value ??= ""; if (m_Text != value) { m_Text = value; onValueChanged.Invoke(value); } }
        }
        public void ActivateInputField() { }
    }

    public class ScrollRect : UIBehaviour
    {
        [field: SerializeField] public float verticalNormalizedPosition { get; set; }
    }
}
