// Stand-in for the Unity engine (coroutines, yield instructions, AsyncOperation, Time): coroutines run
// synchronously up to their first yield and are resumed by Host's player loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class AsyncOperation
    {
        internal bool _done;
        internal float _progress;
        public bool isDone => _done;
        public float progress => _progress;
        /// <summary>
        /// A plain flag here: setting it false holds nothing back, while in Unity a scene load with
        /// it false stops at progress 0.9 and never reports isDone until it is set true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        internal void Complete() { _done = true; _progress = 1f; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Root;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Wait;
        internal float ResumeAt;
        internal int YieldFrame;
        internal bool Done;

        internal bool Ready()
        {
            if (Done) return false;
            switch (Wait)
            {
                case WaitForSeconds _: return Time.time >= ResumeAt;
                case Coroutine c: return c.Done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction y: return Time.frameCount > YieldFrame && !y.keepWaiting;
                default: return Time.frameCount > YieldFrame;
            }
        }

        // Runs the coroutine up to its next yield.
        internal void Step()
        {
            while (!Done && Stack.Count > 0)
            {
                var top = Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Done = true; break; }
                if (Done) break;
                if (!moved) { Stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { Stack.Push(nested); continue; }
                Wait = y;
                YieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) ResumeAt = Time.time + w.m_Seconds;
                return;
            }
            Done = true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
