// Stand-in for the Unity engine: coroutine handles and the yield instructions the frame loop understands.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Wait;
        internal int WaitFrame;
        internal int WaitTick;
        internal float ResumeTime;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Polled once a frame after Update until keepWaiting is false.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal readonly Action _action;
        internal readonly int _frame;
        internal float _progress;
        internal bool _done;

        internal AsyncOperation(Action action, int frame)
        {
            _action = action;
            _frame = frame;
        }

        internal static AsyncOperation Completed()
        {
            return new AsyncOperation(null, 0) { _progress = 1f, _done = true };
        }

        public bool isDone
        {
            get { return _done; }
        }

        public float progress
        {
            get { return _progress; }
        }

        // While false, a scene load stops at progress 0.9.
        public bool allowSceneActivation { get; set; } = true;
    }
}
