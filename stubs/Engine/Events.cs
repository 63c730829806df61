// Part of the plain stand-in for the Unity engine: UnityEngine.Events (UnityEvent with persistent
// calls from the views and runtime listeners).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A call stored with the view: a method by name on a target, with an optional fixed argument.</summary>
    public sealed class PersistentCall
    {
        public Object target;
        public string methodName;
        public bool hasArgument;
        public object argument;

        internal PersistentCall Remap(Dictionary<Object, Object> map)
        {
            var c = (PersistentCall)MemberwiseClone();
            if (target != null && map.TryGetValue(target, out Object t)) c.target = t;
            if (argument is Object o && map.TryGetValue(o, out Object a)) c.argument = a;
            return c;
        }

        internal void Invoke(object[] dynamicArgs)
        {
            if (!target) return;
            MethodInfo chosen = null;
            for (Type t = target.GetType(); t != null && chosen == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (hasArgument ? n == 1 : (n == 0 || (n == dynamicArgs.Length && n > 0)))
                    {
                        if (chosen == null || (!hasArgument && n > chosen.GetParameters().Length)) chosen = m;
                    }
                }
            }
            if (chosen == null && !hasArgument)
            {
                World.CallByName(target, methodName, null, false);
                return;
            }
            if (chosen == null)
            {
                Debug.LogError("Persistent call: no method " + methodName + " on " + target.GetType().Name);
                return;
            }
            ParameterInfo[] ps = chosen.GetParameters();
            object[] args = null;
            if (ps.Length > 0)
            {
                args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    args[i] = World.ConvertArg(hasArgument ? argument : dynamicArgs[i], ps[i].ParameterType);
            }
            World.Invoke(chosen, target, args);
        }
    }

    public abstract class UnityEventBase
    {
        internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public int GetPersistentEventCount() { return persistentCalls.Count; }

        public string GetPersistentMethodName(int index) { return persistentCalls[index].methodName; }

        public Object GetPersistentTarget(int index) { return persistentCalls[index].target; }

        /// <summary>Adds a call as the view (the inspector) stores it.</summary>
        public void AddPersistentCall(Object target, string methodName)
        {
            // Unity has no public method on UnityEventBase for adding stored calls; there they
            // come from the inspector or editor tools.
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void AddPersistentCall(Object target, string methodName, object argument)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, hasArgument = true, argument = argument });
        }

        public abstract void RemoveAllListeners();

        /// <summary>Instantiate: the stored calls go with the copy (pointing into it); runtime listeners do not.</summary>
        internal UnityEventBase CloneWith(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall c in persistentCalls) copy.persistentCalls.Add(c.Remap(map));
            return copy;
        }

        protected void InvokePersistent(object[] dynamicArgs)
        {
            // Every stored call runs, in order, before the runtime listeners; there is no per-call
            // state for switching one off, as Unity's UnityEventCallState does.
            foreach (PersistentCall c in persistentCalls.ToArray()) c.Invoke(dynamicArgs);
        }

        protected static void Safe(Action call)
        {
            try { call(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public override void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction a in listeners.ToArray()) Safe(() => a());
        }
    }

    /// <summary>
    /// Only the event types with zero or one argument exist here; Unity also has UnityEvent with
    /// two, three and four type arguments.
    /// </summary>
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public override void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> a in listeners.ToArray()) Safe(() => a(arg0));
        }
    }
}
