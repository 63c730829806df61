// Part of the plain stand-in for the Unity engine: the one static world (live objects, life cycle
// calls, the frame loop, deferred destroys and scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        static long nextOrder;
        internal static long frameCount;
        internal static double time;
        internal static string pendingLoad;
        internal static string sceneName = "";

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            if (go.registered || go.isPrefab) return;
            go.registered = true;
            go.order = nextOrder++;
            objects.Add(go);
            foreach (Transform child in go.transformField.children)
                Register(child.gameObject);
        }

        internal static GameObject[] LiveObjects()
        {
            var list = new List<GameObject>(objects.Count);
            foreach (GameObject go in objects)
                if (!go.destroyed) list.Add(go);
            return list.ToArray();
        }

        internal static bool WantsRectTransform(Type type)
        {
            return typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.Selectable).IsAssignableFrom(type)
                || typeof(UI.ScrollRect).IsAssignableFrom(type) || typeof(Canvas).IsAssignableFrom(type)
                || typeof(UI.CanvasScaler).IsAssignableFrom(type);
        }

        // ---- activation ----

        /// <summary>The object became active in hierarchy: wake (Awake, OnEnable) its subtree.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                WakeComponent(c);
            }
            foreach (Transform child in go.transformField.children.ToArray())
            {
                if (child.gameObject.activeSelfField) Activate(child.gameObject);
            }
        }

        internal static void WakeComponent(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awakeCalled)
            {
                mb.awakeCalled = true;
                CallLifeCycle(mb, "Awake");
            }
            if (!mb.destroyed && mb.enabledField && mb.gameObjectField.activeInHierarchy)
                CallLifeCycle(mb, "OnEnable");
        }

        /// <summary>The object stopped being active in hierarchy: OnDisable and stop coroutines in its subtree.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Coroutines.StopAll(mb);
                    if (mb.awakeCalled && mb.enabledField) CallLifeCycle(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transformField.children.ToArray())
            {
                if (child.gameObject.activeSelfField) Deactivate(child.gameObject);
            }
        }

        // ---- reflection calls ----

        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        /// <summary>A parameterless method of that name, any visibility, most derived first.</summary>
        internal static MethodInfo FindLifeCycle(Type type, string name, int paramCount = 0)
        {
            string key = type.AssemblyQualifiedName + "::" + name + "/" + paramCount;
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition) { found = m; break; }
                }
            }
            methodCache[key] = found;
            return found;
        }

        internal static void CallLifeCycle(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindLifeCycle(mb.GetType(), name, args.Length);
            if (m == null) return;
            object result = Invoke(m, mb, args.Length == 0 ? null : args);
            // Any life cycle method here that returns an IEnumerator starts a coroutine, whereas
            // Unity does this for Start but not for Awake or Update.
            if (result is IEnumerator routine && !mb.destroyed && mb.gameObjectField.activeInHierarchy)
                Coroutines.Start(mb, routine, null);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>A method by name for StartCoroutine/SendMessage: one parameter when a value is given, else none (or one, given default).</summary>
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            MethodInfo zero = null, one = null;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && zero == null) zero = m;
                    else if (n == 1 && one == null) one = m;
                }
                if (zero != null || one != null) break;
            }
            if (value != null) return one ?? zero;
            return zero ?? one;
        }

        internal static object ConvertArg(object value, Type target)
        {
            if (value == null) return target.IsValueType ? Activator.CreateInstance(target) : null;
            if (target.IsInstanceOfType(value)) return value;
            try
            {
                if (target.IsEnum) return Enum.ToObject(target, Convert.ToInt32(value));
                return Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return value;
            }
        }

        /// <summary>Calls a method by name on one target (SendMessage, iTween callbacks). True if one was found.</summary>
        internal static bool CallByName(object target, string name, object value, bool passValue)
        {
            MethodInfo m = FindMethod(target.GetType(), name, value);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { ConvertArg(passValue ? value : null, ps[0].ParameterType) };
            object result = Invoke(m, target, args);
            if (result is IEnumerator routine && target is MonoBehaviour mb && mb.gameObjectField.activeInHierarchy)
                Coroutines.Start(mb, routine, name);
            return true;
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, double>(obj, time + Math.Max(0f, delay)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go, true);
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go, bool callbacks)
        {
            if (go.destroyed) return;
            bool wasActive = go.activeInHierarchy;
            foreach (Transform child in go.transformField.children.ToArray())
                DestroyGameObject(child.gameObject, callbacks);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Coroutines.StopAll(mb);
                    if (callbacks && mb.awakeCalled)
                    {
                        if (wasActive && mb.enabledField) CallLifeCycle(mb, "OnDisable");
                        CallLifeCycle(mb, "OnDestroy");
                    }
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            Transform t = go.transformField;
            if (t.parentField != null) t.parentField.children.Remove(t);
            t.parentField = null;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c, bool callbacks)
        {
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                if (callbacks && mb.awakeCalled)
                {
                    if (mb.enabledField && mb.gameObjectField.activeInHierarchy) CallLifeCycle(mb, "OnDisable");
                    CallLifeCycle(mb, "OnDestroy");
                }
            }
            c.destroyed = true;
            c.gameObjectField?.components.Remove(c);
        }

        static void RunPendingDestroys()
        {
            double now = time + 1e-6;
            var due = new List<Object>();
            for (int i = 0; i < pendingDestroys.Count; i++)
            {
                if (pendingDestroys[i].Value <= now)
                {
                    due.Add(pendingDestroys[i].Key);
                    pendingDestroys.RemoveAt(i);
                    i--;
                }
            }
            foreach (Object o in due) DestroyNow(o);
        }

        // ---- scenes ----

        internal static void LoadScene(string name)
        {
            pendingLoad = null;
            foreach (GameObject go in LiveObjects())
            {
                if (go.destroyed || go.transformField.parentField != null) continue;
                if (go.keepOnLoad) continue;
                DestroyGameObject(go, true);
            }
            sceneName = name;
            // Scenes are not read from assets: the new objects come only from Host.SceneBuilder,
            // and without one the loaded scene stays empty.
            if (Host.SceneBuilder != null) Host.SceneBuilder(name);
            else Debug.Log("No scene builder for scene '" + name + "'");
        }

        // ---- frame ----

        static IEnumerable<MonoBehaviour> Behaviours(GameObject[] snapshot)
        {
            foreach (GameObject go in snapshot)
            {
                if (go.destroyed) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
            }
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabledField && mb.awakeCalled && mb.gameObjectField != null && mb.gameObjectField.activeInHierarchy;
        }

        internal static void RunStarts()
        {
            bool any = true;
            int guard = 0;
            while (any && guard++ < 100)
            {
                any = false;
                foreach (MonoBehaviour mb in Behaviours(LiveObjects()))
                {
                    if (mb.startCalled || !Runs(mb)) continue;
                    mb.startCalled = true;
                    any = true;
                    CallLifeCycle(mb, "Start");
                }
            }
        }

        /// <summary>
        /// A frame calls no FixedUpdate and runs no physics, unlike Unity's loop; time moves by the
        /// given step.
        /// </summary>
        internal static void Frame(float step)
        {
            frameCount++;
            time += step;
            Time.deltaTimeField = step;
            Input.BeginFrame();

            RunStarts();
            GameObject[] snapshot = LiveObjects();
            foreach (MonoBehaviour mb in Behaviours(snapshot))
                if (mb.startCalled && Runs(mb)) CallLifeCycle(mb, "Update");
            Coroutines.Tick();
            foreach (MonoBehaviour mb in Behaviours(snapshot))
                if (mb.startCalled && Runs(mb)) CallLifeCycle(mb, "LateUpdate");

            GUI.BeginFrame();
            // OnGUI runs once per frame here, while Unity calls it several times per frame, once
            // for each GUI event such as layout and repaint.
            foreach (MonoBehaviour mb in Behaviours(LiveObjects()))
                if (mb.startCalled && Runs(mb)) CallLifeCycle(mb, "OnGUI");
            GUI.EndFrame();

            RunPendingDestroys();
            if (pendingLoad != null) LoadScene(pendingLoad);
            Input.EndFrame();
        }

        internal static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours(LiveObjects()))
                if (mb.awakeCalled && mb.gameObjectField.activeInHierarchy) CallLifeCycle(mb, "OnApplicationPause", paused);
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            pendingDestroys.Clear();
            pendingLoad = null;
            sceneName = "";
            Coroutines.Clear();
            time = 0;
            frameCount = 0;
            Time.deltaTimeField = 0f;
        }
    }
}
