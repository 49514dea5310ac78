// Stand-in for the Unity engine (UnityEngine.Events): UnityAction delegates and UnityEvent lists of
// listeners. Runtime listeners (AddListener) are not copied by Instantiate, as in Unity; persistent
// listeners (the inspector's wiring, added by a scene builder through UnityEditor.Events.UnityEventTools)
// name a target object and a method, so a clone's event calls the clone's component.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        List<Delegate> _calls;   // runtime listeners

        internal void AddPersistent(Object target, string methodName)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        protected void Add(Delegate d) { (_calls ??= new List<Delegate>()).Add(d); }
        public void RemoveAllListeners() { _calls?.Clear(); }

        protected void InvokeAll(object[] args)
        {
            // Persistent calls first, as in Unity; a destroyed target is skipped.
            foreach (var pc in m_PersistentCalls.ToArray())
            {
                if (pc.target == null) continue;
                var m = pc.target.GetType().GetMethod(pc.methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    Array.ConvertAll(args, a => a.GetType()), null);
                m.Invoke(pc.target, args);
            }
            if (_calls == null) return;
            foreach (var d in _calls.ToArray())
                d.DynamicInvoke(args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { InvokeAll(new object[0]); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    // The editor's way to wire an event in the inspector; the scene builders stand in for the editor.
    // The call's target must be a UnityEngine.Object (a component) and its method a named method.
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.AddPersistent((UnityEngine.Object)call.Target, call.Method.Name);
        }

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            unityEvent.AddPersistent((UnityEngine.Object)call.Target, call.Method.Name);
        }
    }
}
