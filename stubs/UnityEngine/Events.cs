// Stand-in for UnityEngine.Events: actions with up to three arguments and events whose listeners
// are kept (and copied with their object on Instantiate, as Unity's persistent listeners are).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> m_listeners = new List<UnityAction>();

        /// <summary>
        /// Listeners can only be added here and never dropped, since this stub has neither
        /// RemoveListener nor RemoveAllListeners, unlike Unity's UnityEvent, which has both.
        /// </summary>
        public void AddListener(UnityAction call) { m_listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in m_listeners.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_listeners.ToArray())
            {
                call(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1>
    {
        List<UnityAction<T0, T1>> m_listeners = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> call) { m_listeners.Add(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> call in m_listeners.ToArray())
            {
                call(arg0, arg1);
            }
        }
    }
}
