// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent with 0 to 2 arguments and the UnityAction delegates).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // The listeners of an event; Invoke calls those present when it starts: the calls set in the Inspector first, then
    // the runtime listeners, each in the order they were added.
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> _listeners = new List<Delegate>();
        internal List<PersistentCall> _persistent = new List<PersistentCall>();

        // The stand-in's own (what the editor's UnityEventTools does): a call set in the Inspector, a method of a
        // scene or prefab object with a fixed argument or none; Instantiate points it at the copy of its target, and
        // RemoveAllListeners leaves it.
        public void AddPersistentListener(UnityAction call)
        {
            _persistent.Add(PersistentCall.Of(call, null));
        }

        public void AddPersistentListener<T>(UnityAction<T> call, T argument)
        {
            _persistent.Add(PersistentCall.Of(call, new object[] { argument }));
        }

        public int GetPersistentEventCount()
        {
            return _persistent.Count;
        }

        protected void InvokePersistent()
        {
            foreach (PersistentCall call in _persistent.ToArray())
                call.Invoke();
        }

        protected void Add(Delegate call)
        {
            if (call != null)
            {
                _listeners.Add(call);
            }
        }

        protected void Remove(Delegate call)
        {
            _listeners.RemoveAll(d => d.Equals(call));
        }

        protected Delegate[] Calls()
        {
            return _listeners.ToArray();
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            InvokePersistent();
            foreach (Delegate d in Calls())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (Delegate d in Calls())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent();
            foreach (Delegate d in Calls())
            {
                ((UnityAction<T0, T1>)d)(arg0, arg1);
            }
        }
    }

    // An Inspector call: the target object, the method and its fixed arguments.
    internal sealed class PersistentCall
    {
        public Object Target;
        public System.Reflection.MethodInfo Method;
        public object[] Args;

        public static PersistentCall Of(Delegate call, object[] args)
        {
            Object target = call.Target as Object;
            if (target == null)
                throw new ArgumentException("an Inspector call is a method of a scene or prefab object: " + call.Method.Name);
            return new PersistentCall { Target = target, Method = call.Method, Args = args };
        }

        public void Invoke()
        {
            if (!Target)
                return;
            try
            {
                Method.Invoke(Target, Args);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
