// Stand-in for Unity's UnityEngine.Events.UnityEvent family, 0 to 4 arguments (engine not rebuilt): listeners added from code are kept and really called by Invoke; a UnityEvent's persistent calls (target and method, no argument) come with a prefab.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Listeners added from code are runtime state, not serialized data: Unity's Instantiate does
        // not copy them. Created on the first AddListener.
        [NonSerialized]
        List<Delegate> m_Calls;

        protected void AddCall(Delegate call)
        {
            if (call == null)
                return;
            if (m_Calls == null)
                m_Calls = new List<Delegate>();
            m_Calls.Add(call);
        }

        // Removes the listeners added from code; persistent calls stay, as in Unity.
        public void RemoveAllListeners()
        {
            m_Calls = null;
        }

        // Calls set in the editor and saved with a prefab: a target and a method taking no argument.
        [Serializable]
        internal sealed class PersistentCall
        {
            public Object m_Target;
            public string m_MethodName;
        }

        [SerializeField]
        PersistentCall[] m_PersistentCalls = new PersistentCall[0];

        protected void InvokePersistentCalls()
        {
            foreach (PersistentCall call in m_PersistentCalls)
                if (call.m_Target != null)
                    Engine.CallByName(call.m_Target, call.m_MethodName, null);
        }

        // A copy, so a listener may add listeners while the event runs.
        protected Delegate[] GetCalls()
        {
            return m_Calls != null ? m_Calls.ToArray() : new Delegate[0];
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void Invoke()
        {
            InvokePersistentCalls();
            foreach (Delegate call in GetCalls())
                ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in GetCalls())
                ((UnityAction<T0>)call)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate call in GetCalls())
                ((UnityAction<T0, T1>)call)(arg0, arg1);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { AddCall(call); }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (Delegate call in GetCalls())
                ((UnityAction<T0, T1, T2>)call)(arg0, arg1, arg2);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) { AddCall(call); }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (Delegate call in GetCalls())
                ((UnityAction<T0, T1, T2, T3>)call)(arg0, arg1, arg2, arg3);
        }
    }
}
