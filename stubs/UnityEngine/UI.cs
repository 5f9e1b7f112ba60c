// Stand-in for the Unity engine's UI, events and TextMeshPro packages (absent here): the state the game's
// views hold, and the pointer queries the host answers. Nothing is drawn. Not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>A copy whose listeners are re-bound to what map gives for their targets (used by Instantiate).</summary>
        internal abstract UnityEventBase copy(Func<object, object> map);

        internal static List<D> rebind<D>(List<D> listeners, Func<object, object> map) where D : Delegate
        {
            List<D> copied = new List<D>();
            foreach (D d in listeners)
            {
                object target = d.Target == null ? null : map(d.Target);
                copied.Add(ReferenceEquals(target, d.Target) ? d : (D)Delegate.CreateDelegate(typeof(D), target, d.Method));
            }
            return copied;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        internal override UnityEventBase copy(Func<object, object> map)
        {
            UnityEvent e = (UnityEvent)Activator.CreateInstance(GetType());
            e.listeners = rebind(listeners, map);
            return e;
        }

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction a in new List<UnityAction>(listeners)) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        internal override UnityEventBase copy(Func<object, object> map)
        {
            UnityEvent<T0> e = (UnityEvent<T0>)Activator.CreateInstance(GetType());
            e.listeners = rebind(listeners, map);
            return e;
        }

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in new List<UnityAction<T0>>(listeners)) a(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public int pointerId;
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem current_;

        /// <summary>The UI objects under the pointer, named by the host; none by default.</summary>
        public static readonly List<GameObject> underPointer = new List<GameObject>();

        public static EventSystem current
        {
            get
            {
                // Unlike Unity, where EventSystem.current is null when the scene has none, this
                // stub creates an EventSystem object the first time it is read.
                if (current_ == null) current_ = new GameObject("EventSystem").AddComponent<EventSystem>();
                return current_;
            }
            set { current_ = value; }
        }

        /// <summary>
        /// The pointer data is ignored: the results are the host-named underPointer objects that
        /// are still alive and active, not the output of Unity's raycasters over the pointer
        /// position.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject g in underPointer)
            {
                if (g != null && g.activeInHierarchy) raycastResults.Add(new RaycastResult { gameObject = g });
            }
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public Font font;
        [SerializeField] private string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Image image;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : Events.UnityEvent<string> { }

        /// <summary>
        /// A plain field; in Unity, setting InputField.text also fires onValueChanged, but here
        /// assignment fires nothing.
        /// </summary>
        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }
}

namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        [UnityEngine.SerializeField] private string m_text = "";

        public virtual string text { get { return m_text; } set { m_text = value; } }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
