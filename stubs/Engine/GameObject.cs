// Part of the plain stand-in for the Unity engine: GameObject (name, tag, active state, components,
// Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool activeSelfField = true;
        internal bool keepOnLoad;
        internal bool isPrefab;
        internal bool registered;
        internal long order;
        string tagField = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false)
        {
            World.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            World.Register(this);
            foreach (Type t in components)
            {
                if (t == typeof(Transform) || t == typeof(RectTransform)) continue;
                AddComponent(t);
            }
        }

        GameObject(string name, bool rect)
        {
            this.name = name;
            Transform t = rect ? new RectTransform() : new Transform();
            AttachRaw(t);
        }

        /// <summary>A GameObject that is not (yet) part of the world: views and clones under construction.</summary>
        internal static GameObject CreateRaw(string name, bool rect) { return new GameObject(name, rect); }

        internal void AttachRaw(Component c)
        {
            c.gameObjectField = this;
            if (c is Transform t) transformField = t;
            components.Add(c);
        }

        public Transform transform { get { return transformField; } }

        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return tagField; }
            // Any string is accepted and null or empty becomes "Untagged"; Unity throws for a tag
            // that is not defined in the tag manager, and CompareTag there reports undefined tags
            // instead of simply comparing.
            set { tagField = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        /// <summary>
        /// A plain stored value with no range check; in Unity a layer must lie from 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool CompareTag(string tag) { return tagField == tag; }

        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isPrefab || !registered) return false;
                for (Transform t = transformField; t != null; t = t.parentField)
                    if (!t.gameObject.activeSelfField) return false;
                return true;
            }
        }

        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfField == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfField = value;
            bool nowActive = activeInHierarchy;
            if (!wasActive && nowActive) World.Activate(this);
            else if (wasActive && !nowActive) World.Deactivate(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transformField;
            if (type == typeof(RectTransform))
            {
                if (transformField is RectTransform existing) return existing;
                return transformField.ReplaceWithRect();
            }
            if (World.WantsRectTransform(type) && !(transformField is RectTransform))
                transformField.ReplaceWithRect();
            Component c = (Component)Activator.CreateInstance(type, true);
            AttachRaw(c);
            if (activeInHierarchy) World.WakeComponent(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !isPrefab) return null;
            if (!includeInactive && isPrefab && !activeSelfField) return null;
            Component own = GetComponent(type);
            if (own != null) return own;
            foreach (Transform child in transformField.children)
            {
                if (!includeInactive && !child.gameObject.activeSelfField) continue;
                Component found = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (found != null) return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(typeof(T), includeInactive, list, true);
            return list.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list, true);
            return list.ToArray();
        }

        void CollectInChildren<T>(Type type, bool includeInactive, List<T> list, bool top)
        {
            if (!includeInactive && !activeSelfField) return;
            if (top && !includeInactive && !activeInHierarchy && !isPrefab) return;
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) list.Add((T)(object)c);
            foreach (Transform child in transformField.children)
                child.gameObject.CollectInChildren(type, includeInactive, list, false);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformField; t != null; t = t.parentField)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            // Neither the active state of this object nor the enabled flag of a component is
            // checked; in Unity, messages are not sent to inactive objects.
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                if (World.CallByName(c, methodName, value, true)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored and nothing is ever reported; in Unity,
            // RequireReceiver logs an error when no object in the hierarchy has the method.
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in transformField.children.ToArray())
                child.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in World.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (MatchesPath(go, parts, rooted)) return go;
            }
            return null;
        }

        internal static bool MatchesPath(GameObject go, string[] parts, bool rooted)
        {
            Transform t = go.transformField;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.gameObject.name != parts[i]) return false;
                t = t.parentField;
            }
            return !rooted || t == null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag just finds nothing here, where Unity throws.
            foreach (GameObject go in World.LiveObjects())
                if (go.activeInHierarchy && go.tagField == tag) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in World.LiveObjects())
                if (go.activeInHierarchy && go.tagField == tag) list.Add(go);
            return list.ToArray();
        }
    }
}
