// Stand-in for Unity's player loop: a simulated clock, Start before the first Update, Update on
// enabled and active behaviours, and coroutines that wait for frames, seconds, the end of the
// frame, other coroutines or asynchronous operations.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float m_fSeconds;

        public WaitForSeconds(float fSeconds)
        {
            m_fSeconds = fSeconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone;
    }

    public sealed class Coroutine : YieldInstruction
    {
        static List<Coroutine> s_running = new List<Coroutine>();

        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal bool m_bDone;
        Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_wait;
        float m_fWakeTime;
        int m_nWakeFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine();
            coroutine.m_owner = owner;
            coroutine.m_root = routine;
            coroutine.m_stack.Push(routine);
            s_running.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine coroutine in s_running)
            {
                if (coroutine.m_owner == owner && coroutine.m_root == routine)
                {
                    coroutine.m_bDone = true;
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in s_running)
            {
                if (ReferenceEquals(coroutine.m_owner, owner))
                {
                    coroutine.m_bDone = true;
                }
            }
        }

        bool IsReady()
        {
            if (m_wait is WaitForSeconds)
            {
                return Time.time >= m_fWakeTime - 1e-5f;
            }
            if (m_wait is Coroutine)
            {
                return ((Coroutine)m_wait).m_bDone;
            }
            if (m_wait is AsyncOperation)
            {
                return ((AsyncOperation)m_wait).isDone;
            }
            return Time.frameCount > m_nWakeFrame;
        }

        void Step()
        {
            while (!m_bDone)
            {
                if (m_stack.Count == 0)
                {
                    m_bDone = true;
                    return;
                }
                IEnumerator top = m_stack.Peek();
                bool bMoved;
                try
                {
                    bMoved = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    m_bDone = true;
                    return;
                }
                if (m_bDone)
                {
                    return;
                }
                if (!bMoved)
                {
                    m_stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator && !(top is CustomYieldInstruction))
                {
                    m_stack.Push((IEnumerator)current);
                    continue;
                }
                if (top is CustomYieldInstruction)
                {
                    current = null;
                }
                m_wait = current;
                m_nWakeFrame = Time.frameCount;
                if (current is WaitForSeconds)
                {
                    m_fWakeTime = Time.time + ((WaitForSeconds)current).m_fSeconds;
                }
                return;
            }
        }

        /// <summary>
        /// Runs one frame: the clock moves by the fixed step, new behaviours start, enabled ones
        /// update, waiting coroutines resume, then those waiting for the end of the frame.
        /// </summary>
        public static void RunFrame(float fDeltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = fDeltaTime;
            Time.time += fDeltaTime;
            List<GameObject> live = GameObject.GetLiveObjects();
            foreach (GameObject go in live)
            {
                ForEachActive(go, behaviour =>
                {
                    if (!behaviour.m_bStarted)
                    {
                        behaviour.m_bStarted = true;
                        Messages.Send(behaviour, "Start");
                    }
                });
            }
            foreach (GameObject go in live)
            {
                ForEachActive(go, behaviour =>
                {
                    if (behaviour.m_bStarted)
                    {
                        Messages.Send(behaviour, "Update");
                    }
                });
            }
            Resume(false);
            Resume(true);
            s_running.RemoveAll(c => c.m_bDone);
        }

        static void ForEachActive(GameObject go, System.Action<MonoBehaviour> action)
        {
            foreach (Component component in go.m_components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.m_bDestroyed && behaviour.m_bAwoken && behaviour.enabled && go.activeInHierarchy)
                {
                    action(behaviour);
                }
            }
        }

        static void Resume(bool bEndOfFrame)
        {
            foreach (Coroutine coroutine in s_running.ToArray())
            {
                if (!coroutine.m_bDone && coroutine.m_owner.m_bDestroyed)
                {
                    coroutine.m_bDone = true;
                }
                if (coroutine.m_bDone || bEndOfFrame != (coroutine.m_wait is WaitForEndOfFrame))
                {
                    continue;
                }
                if (bEndOfFrame || coroutine.m_nWakeFrame < Time.frameCount && coroutine.IsReady())
                {
                    coroutine.Step();
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static int frameCount;
        /// <summary>
        /// Real time here is the simulated clock, so it moves only with RunFrame, unlike Unity,
        /// which reads the wall clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
    }
}
