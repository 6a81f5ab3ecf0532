// Stand-in for Unity's UI, events and event-system classes (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Inspector-wired listeners: the target is remapped when the owner is instantiated.
        internal List<(Object target, Action<Object, object> call)> persistent = new();

        internal UnityEventBase Clone(Dictionary<Object, Object> map)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var (t, c) in persistent)
                e.persistent.Add(((object)t != null && map.TryGetValue(t, out var m) ? m : t, c));
            return e;
        }

        internal void InvokePersistent(object arg)
        {
            foreach (var (t, c) in persistent.ToArray()) if (t) c(t, arg);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void AddPersistentListener<T>(T target, Action<T> call) where T : Object => persistent.Add((target, (o, _) => call((T)o)));
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var c in calls.ToArray()) c();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void AddPersistentListener<T>(T target, Action<T, T0> call) where T : Object => persistent.Add((target, (o, a) => call((T)o, (T0)a)));
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var c in calls.ToArray()) c(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1, alphaHitTestMinimumThreshold;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Slider : Behaviour
    {
        [SerializeField] float m_Value;
        public float minValue = 0, maxValue = 1;
        public UnityEvent<float> onValueChanged = new();
        public float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Button : Behaviour
    {
        /// <summary>
        /// Nothing in this stub turns a pointer click into onClick, so it fires only when Invoke is
        /// called on it.
        /// </summary>
        public UnityEvent onClick = new();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
        /// <summary>
        /// Unity's EventTrigger keeps a triggers list of entries instead. These two events belong
        /// to this stub and fire only when invoked directly.
        /// </summary>
        public UnityEvent onPointerDown = new(), onPointerUp = new();
    }
}
