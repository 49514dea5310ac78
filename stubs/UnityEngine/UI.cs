// Stand-in for the Unity engine (UnityEngine.UI): the UI controls with their state and events, no
// drawing. Buttons and toggles answer pointer clicks (Host.Tap); layout groups place their active
// children one after another along their axis each LateUpdate; a scroll rect moves its content.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left; this.right = right; this.top = top; this.bottom = bottom;
        }
    }

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public virtual void SetMaterialDirty() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public virtual bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_MaxValue = 1f, m_Value;

        // The value stays within 0 .. maxValue.
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, 0f, m_MaxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    // The content is a direct child of the scroll rect, whose own rect is the view.
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public float elasticity = 0.1f;
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        Vector2 _prev;

        // Bottom edges of the view and the content, and the content's height minus the view's.
        void Bounds(out float viewMin, out float contentMin, out float hidden)
        {
            Rect view = ((RectTransform)transform).rect, c = content.rect;
            viewMin = view.yMin;
            contentMin = content.localPosition.y + c.yMin;
            hidden = c.height - view.height;
        }

        // 0 = content's bottom at the view's bottom, 1 = content's top at the view's top (Unity's rule).
        public float verticalNormalizedPosition
        {
            get
            {
                float viewMin, contentMin, hidden;
                Bounds(out viewMin, out contentMin, out hidden);
                if (hidden <= 0) return viewMin > contentMin ? 1 : 0;
                return (viewMin - contentMin) / hidden;
            }
            set
            {
                float viewMin, contentMin, hidden;
                Bounds(out viewMin, out contentMin, out hidden);
                Vector3 p = content.localPosition;
                p.y += viewMin - value * hidden - contentMin;
                content.localPosition = p;
            }
        }

        // As in Unity, a move of the content (set here or by a script) is reported once, at LateUpdate.
        protected virtual void LateUpdate()
        {
            if (content == null) return;
            Vector2 p = content.localPosition;
            if (p == _prev) return;
            _prev = p;
            onValueChanged.Invoke(new Vector2(0, verticalNormalizedPosition));
        }
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth = -1, preferredHeight = -1;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    // Children go left to right (horizontal) or top to bottom (vertical), each at its own size (a
    // LayoutElement's preferred size when set), `spacing` apart, inside the padding; the other axis
    // is left as it is.
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;

        protected abstract bool vertical { get; }

        protected virtual void LateUpdate()
        {
            RectTransform rt = (RectTransform)transform;
            Rect r = rt.rect;
            float pos = vertical ? padding.top : padding.left;
            for (int i = 0; i < rt.childCount; i++)
            {
                RectTransform c = (RectTransform)rt.GetChild(i);
                if (!c.gameObject.activeSelf) continue;
                Vector2 size = c.rect.size;
                LayoutElement le = c.GetComponent<LayoutElement>();
                if (le != null && le.enabled)
                {
                    if (le.preferredWidth >= 0) size.x = c.sizeDelta.x = le.preferredWidth;
                    if (le.preferredHeight >= 0) size.y = c.sizeDelta.y = le.preferredHeight;
                }
                Vector3 p = c.localPosition;
                if (vertical)
                    p.y = r.yMax - pos - (1 - c.pivot.y) * size.y;
                else
                    p.x = r.xMin + pos + c.pivot.x * size.x;
                c.localPosition = p;
                pos += (vertical ? size.y : size.x) + spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override bool vertical { get { return false; } }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override bool vertical { get { return true; } }
    }

    public class Mask : UIBehaviour { }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
