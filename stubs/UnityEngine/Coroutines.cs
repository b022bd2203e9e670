// Stand-in for the Unity engine's coroutine yield types (YieldInstruction, AsyncOperation, CustomYieldInstruction, ...).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>
    /// Lacks Unity's completed event, priority and allowSceneActivation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; protected internal set; }

        float m_Progress;
        public float progress
        {
            get { return isDone ? 1f : m_Progress; }
            protected internal set { m_Progress = value; }
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // What StartCoroutine returns; the engine steps it (see Engine.Advance).
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }
    }
}
