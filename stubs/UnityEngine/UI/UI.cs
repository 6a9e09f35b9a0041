// Stand-in for UnityEngine.UI and UnityEngine.Events: Graphic, Image, Text, Selectable, Button,
// Toggle, ToggleGroup, Slider, Canvas, CanvasGroup and UnityEvent. Nothing is drawn; a click, a toggle or a
// slide that the host hands in fires the same events Unity's would.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => _calls.Add(call);

        public void Invoke()
        {
            foreach (var call in _calls.ToArray())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _calls.Add(call);

        public void Invoke(T0 arg)
        {
            foreach (var call in _calls.ToArray())
                call(arg);
        }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Filled }

        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        // As Unity: not interactable when a CanvasGroup above says so.
        public bool IsInteractable()
        {
            if (!interactable)
                return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.destroyed)
                {
                    if (!group.interactable)
                        return false;
                    if (group.ignoreParentGroups)
                        break;
                }
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // The host's click: fires onClick when the button is active and interactable.
        public bool Click()
        {
            if (!isActiveAndEnabled || !IsInteractable())
                return false;
            onClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                if (group != null && group.isActiveAndEnabled && isActiveAndEnabled)
                {
                    // As Unity: the last toggle on in a group that does not allow switching off stays on.
                    if (!m_IsOn && !group.allowSwitchOff && !group.AnyTogglesOn())
                    {
                        m_IsOn = true;
                        return;
                    }
                    if (m_IsOn)
                        group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    // The enabled toggles naming this group: turning one on turns the others off.
    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        public bool AnyTogglesOn()
        {
            foreach (var t in FindObjectsOfType<Toggle>())
                if (t.group == this && t.isOn)
                    return true;
            return false;
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in FindObjectsOfType<Toggle>())
                if (t.group == this && t != toggle)
                    t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1f;
        [SerializeField] float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == v)
                    return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    // A touch is over the UI where UI that blocks touches covers it (Host.IsOverUI); clicks go through Button.
    public class EventSystem : MonoBehaviour
    {
        static EventSystem _current;

        public static EventSystem current
        {
            get
            {
                if (_current == null)
                {
                    var go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    _current = go.AddComponent<EventSystem>();
                }
                return _current;
            }
        }

        public GameObject currentSelectedGameObject { get; set; }
        public bool IsPointerOverGameObject(int pointerId)
        {
            for (int i = 0; i < Input.touchCount; i++)
                if (Input.GetTouch(i).fingerId == pointerId)
                    return Host.IsOverUI(Input.GetTouch(i).position);
            return false;
        }
    }
}
