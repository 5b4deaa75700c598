// Stand-in for Unity UI (UnityEngine.UI.Selectable, ColorBlock, SpriteState, AnimationTriggers): interactable, pointer and selection state, colour-tint transitions as data; nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f
        };
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite, pressedSprite, disabledSprite;
    }

    [Serializable]
    public class AnimationTriggers
    {
        public string normalTrigger = "Normal", highlightedTrigger = "Highlighted", pressedTrigger = "Pressed", disabledTrigger = "Disabled";
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { ColorTint, SpriteSwap, Animation }
        // The four states of the Unity version the game was made with: a selected object shows as highlighted.
        protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] SpriteState m_SpriteState;
        [SerializeField] AnimationTriggers m_AnimationTriggers = new AnimationTriggers();
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;
        [NonSerialized] bool _pointerInside, _pointerDown, _selected;

        /// <summary>
        /// Always ColorTint, with no setter, so no transition here applies the sprite state or the
        /// animation triggers, and Unity's navigation is absent.
        /// </summary>
        public Transition transition => Transition.ColorTint;
        public ColorBlock colors { get => m_Colors; set { m_Colors = value; OnSetProperty(); } }
        public SpriteState spriteState => m_SpriteState;
        public AnimationTriggers animationTriggers => m_AnimationTriggers;
        // A scene's editor sets the target graphic to the object's own one (Reset); the stand-in does so when it is first needed.
        public Graphic targetGraphic { get => m_TargetGraphic != null ? m_TargetGraphic : m_TargetGraphic = GetComponent<Graphic>(); set { m_TargetGraphic = value; OnSetProperty(); } }
        public Image image => targetGraphic as Image;
        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject) EventSystem.current.SetSelectedGameObject(null);
                OnSetProperty();
            }
        }

        protected SelectionState currentSelectionState =>
            !IsInteractable() ? SelectionState.Disabled : _pointerDown ? SelectionState.Pressed : _selected || _pointerInside ? SelectionState.Highlighted : SelectionState.Normal;

        public virtual bool IsInteractable() => m_Interactable;

        protected override void OnEnable() => DoStateTransition(currentSelectionState, true);
        protected override void OnDisable() { _pointerInside = _pointerDown = _selected = false; DoStateTransition(currentSelectionState, true); }
        void OnSetProperty() { if (gameObject != null && gameObject.activeInHierarchy) DoStateTransition(currentSelectionState, false); }
        void Evaluate() { if (IsActive() && IsInteractable()) DoStateTransition(currentSelectionState, false); }

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (!gameObject.activeInHierarchy) return;
            var c = state == SelectionState.Highlighted ? m_Colors.highlightedColor : state == SelectionState.Pressed ? m_Colors.pressedColor
                : state == SelectionState.Disabled ? m_Colors.disabledColor : m_Colors.normalColor;
            if (targetGraphic != null) targetGraphic.CrossFadeColor(c * m_Colors.colorMultiplier, instant ? 0f : m_Colors.fadeDuration, true, true);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // Selects on any pointer button; Unity's Selectable reacts only to the left button and
            // does not select when its navigation mode is None.
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            _pointerDown = true;
            Evaluate();
        }
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            _pointerDown = false;
            Evaluate();
        }
        public virtual void OnPointerEnter(PointerEventData eventData) { _pointerInside = true; Evaluate(); }
        public virtual void OnPointerExit(PointerEventData eventData) { _pointerInside = false; Evaluate(); }
        public virtual void OnSelect(BaseEventData eventData) { _selected = true; Evaluate(); }
        public virtual void OnDeselect(BaseEventData eventData) { _selected = false; Evaluate(); }
    }
}
