// Part of the plain stand-in for the Unity engine: Component, Behaviour and MonoBehaviour
// (life cycle and coroutines), plus the attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject { get { return gameObjectField; } }

        public Transform transform { get { return gameObjectField?.transformField; } }

        public override string name
        {
            get { return gameObjectField != null ? gameObjectField.name : base.name; }
            set { if (gameObjectField != null) gameObjectField.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return gameObjectField.tag; }
            set { gameObjectField.tag = value; }
        }

        public bool CompareTag(string tag) { return gameObjectField.CompareTag(tag); }

        public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
        public Component GetComponent(string type) { return gameObjectField.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectField.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return gameObjectField.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectField.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObjectField.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { gameObjectField.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObjectField.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectField.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObjectField.SendMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObjectField.BroadcastMessage(methodName, value, options);
        }

        /// <summary>Called on a fresh clone after its fields were copied.</summary>
        internal virtual void OnCloned(Component source) { }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour mb && gameObjectField != null && gameObjectField.activeInHierarchy && mb.awakeCalled)
                    World.CallLifeCycle(mb, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return enabledField && gameObjectField != null && gameObjectField.activeInHierarchy; } }

        internal override void OnCloned(Component source)
        {
            enabledField = ((Behaviour)source).enabledField;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awakeCalled;
        internal bool startCalled;

        public bool useGUILayout { get; set; } = true;

        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutineInternal(routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            System.Reflection.MethodInfo m = World.FindMethod(GetType(), methodName, value);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            IEnumerator routine = m.Invoke(this, args) as IEnumerator;
            if (routine == null) return null;
            return StartCoroutineInternal(routine, methodName);
        }

        Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (gameObjectField == null || !gameObjectField.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Coroutines.StopByName(this, methodName); }

        public void StopCoroutine(IEnumerator routine) { Coroutines.StopByRoutine(this, routine); }

        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(routine); }

        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        // ---- Invoke ----

        public void Invoke(string methodName, float time)
        {
            // Runs as a coroutine of this behaviour, so StopAllCoroutines and StopCoroutine with
            // the "__Invoke:" name cancel it too; in Unity, Invoke is kept apart from coroutines
            // and StopAllCoroutines leaves it running.
            Coroutines.Start(this, InvokeLater(methodName, time), "__Invoke:" + methodName);
        }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            World.CallByName(this, methodName, null, false);
        }

        public void CancelInvoke(string methodName) { Coroutines.StopByName(this, "__Invoke:" + methodName); }
    }

    // ---- yield instructions ----

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitingFor;
        internal double resumeAt;
        internal long lastStepFrame;
        internal Coroutine() { }
    }

    /// <summary>Runs coroutines after Update, as Unity does.</summary>
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            running.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Advances a coroutine by one step (until its next yield).</summary>
        static void Step(Coroutine co)
        {
            co.lastStepFrame = World.frameCount;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || co.done)
            {
                Finish(co);
                return;
            }
            object y = co.routine.Current;
            co.waitingFor = null;
            if (y is WaitForSeconds w)
            {
                co.resumeAt = World.time + w.seconds;
                co.waitingFor = w;
            }
            else if (y is Coroutine inner)
            {
                co.waitingFor = inner;
            }
            else if (y is WWW www)
            {
                co.waitingFor = www;
            }
            else if (y is IEnumerator nested)
            {
                if (co.owner.gameObjectField != null && co.owner.gameObjectField.activeInHierarchy)
                    co.waitingFor = Start(co.owner, nested, null);
            }
            else if (y is WaitForEndOfFrame)
            {
                co.waitingFor = y;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
        }

        static bool Ready(Coroutine co)
        {
            object w = co.waitingFor;
            // WaitForEndOfFrame waits, like a plain yield, until the next frame's pass; in Unity
            // it resumes at the end of the same frame, after rendering.
            if (w == null || w is WaitForEndOfFrame) return co.lastStepFrame < World.frameCount;
            if (w is WaitForSeconds) return World.time + 1e-6 >= co.resumeAt;
            if (w is Coroutine inner) return inner.done;
            if (w is WWW www) { www.WaitDone(); return www.isDone; }
            return true;
        }

        /// <summary>One pass over every running coroutine (after Update).</summary>
        internal static void Tick()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done) continue;
                MonoBehaviour owner = co.owner;
                if (owner.destroyed || owner.gameObjectField == null || !owner.gameObjectField.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co)) Step(co);
            }
        }

        internal static void StopByName(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner && co.methodName == methodName) Finish(co);
        }

        internal static void StopByRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner && co.routine == routine) Finish(co);
        }

        internal static void Stop(Coroutine co)
        {
            if (co != null) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
                if (ReferenceEquals(co.owner, owner)) Finish(co);
        }

        internal static void StopAllOf(GameObject go)
        {
            foreach (Coroutine co in running.ToArray())
                if (ReferenceEquals(co.owner.gameObjectField, go)) Finish(co);
        }

        internal static void Clear() { running.Clear(); }
    }

    // ---- attributes ----

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only the one-type constructor exists here; Unity's RequireComponent also takes two or
        /// three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
