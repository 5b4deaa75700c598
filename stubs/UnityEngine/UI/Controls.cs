// Stand-in for Unity UI (UnityEngine.UI: Image, RawImage, Text, Button, Toggle, ToggleGroup, Slider, Scrollbar, RectMask2D, Shadow, Outline): data holders with working events; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public enum Type { Simple, Sliced }
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Type type = Type.Simple;

        public Sprite sprite { get => m_Sprite; set { m_Sprite = value; SetAllDirty(); } }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public void SetNativeSize()
        {
            var tex = m_Sprite != null ? m_Sprite.texture : null;
            if (tex == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            // Uses the whole texture's pixel size, where Unity's SetNativeSize uses the sprite's
            // own rect, so the two differ for a sprite that covers only part of its texture.
            rectTransform.sizeDelta = new Vector2(tex.width, tex.height);
            SetLayoutDirty();
        }
    }

    public class RawImage : Graphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set { m_Texture = value; SetAllDirty(); } }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public int fontSize = 14;
        public float lineSpacing = 1f;
        public virtual string text { get => m_Text; set { m_Text = value ?? ""; SetAllDirty(); } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here, in Toggle as well; Unity's Button and Toggle react
            // only to the left one.
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get => m_Group;
            set { m_Group?.Unregister(this); m_Group = value; if (IsActive()) m_Group?.Register(this); if (m_IsOn && IsActive()) m_Group?.NotifyToggleOn(this); }
        }
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                // This ToggleGroup has no allowSwitchOff, so the last toggle on in an active group
                // can't be turned off, as in Unity with allowSwitchOff false.
                if (m_Group != null && IsActive() && (m_IsOn || !m_Group.AnyTogglesOn()))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }
        protected override void OnEnable() { base.OnEnable(); group = m_Group; } // registers; an enabled toggle that is on turns the group's others off
        protected override void OnDisable() { m_Group?.Unregister(this); base.OnDisable(); }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [NonSerialized] readonly List<Toggle> _toggles = new List<Toggle>();
        internal void Register(Toggle t) { if (!_toggles.Contains(t)) _toggles.Add(t); }
        internal void Unregister(Toggle t) => _toggles.Remove(t);
        public bool AnyTogglesOn() => _toggles.Any(t => t.isOn);
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in _toggles.ToArray()) if (t != toggle) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float value { get => m_Value; set => Set(value, true); }
        internal void Set(float v, bool sendCallback)
        {
            v = Mathf.Clamp01(v);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }
    }

    /// <summary>
    /// Clips nothing here; Unity's RectMask2D hides the parts of its children that lie outside its
    /// rect.
    /// </summary>
    public class RectMask2D : UIBehaviour { }

    [RequireComponent(typeof(Graphic))]
    public class Shadow : UIBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }

    public class Outline : Shadow { }
}
