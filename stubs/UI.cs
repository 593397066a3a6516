// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the
// widgets keep their values; nothing is drawn. Presses come from the host as button calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>No pointer is ever over the UI: UI presses come as button calls instead.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get { return Engine.FindAll<EventSystem>().FirstOrDefault(); } }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A press as the host makes it: only an interactable button calls its listeners.</summary>
        public void Press()
        {
            if (interactable && enabled && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text;
        public void Select() { }
    }

    public class Toggle : MonoBehaviour
    {
        [SerializeField] bool m_IsOn;
        public ToggleGroup group;

        /// <summary>Turning one on turns the others of its group off.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                m_IsOn = value;
                if (value && group != null)
                    foreach (Toggle t in group.toggles())
                        if (t != this) t.m_IsOn = false;
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal IEnumerable<Toggle> toggles() { return Engine.FindAll<Toggle>().Where(t => t.group == this); }
        public void SetAllTogglesOff() { foreach (Toggle t in toggles()) t.isOn = false; }
        public IEnumerable<Toggle> ActiveToggles() { return toggles().Where(t => t.isOn); }
    }
}
