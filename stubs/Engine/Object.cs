// Part of the plain stand-in for the Unity engine: UnityEngine.Object (identity, null-on-destroy,
// Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        internal readonly int instanceId = nextId++;
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value ?? ""; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return instanceId; }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && destroyed;
        }

        public override int GetHashCode() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Clone(original, null, null, parent);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, position, rotation, null);
        }

        // ---- Destroy ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            World.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            World.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity only honours DontDestroyOnLoad for root GameObjects or components on them, and
            // logs a warning for anything else. This stub instead marks the root of whatever
            // hierarchy the target belongs to, so a child object keeps its whole root alive here.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        // ---- Find ----

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in World.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                // Only components are searched here, so FindObjectOfType(typeof(GameObject)) gives
                // null, while Unity can also return a GameObject for that call.
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
                }
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in World.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                // As with FindObjectOfType, only components are collected, so
                // FindObjectsOfType<GameObject>() gives an empty array in this stub, whereas in
                // Unity it lists the active GameObjects.
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] found = FindObjectsOfType(typeof(T));
            T[] result = new T[found.Length];
            for (int i = 0; i < found.Length; i++) result[i] = (T)found[i];
            return result;
        }
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSave = 52, HideAndDontSave = 61 }

    /// <summary>Copies a GameObject hierarchy with its components (Instantiate).</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                // A plain asset (Material, Sprite, ...): a shallow copy.
                Object copy = (Object)ShallowCopy(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CopyStructure(sourceGo, map);
            clone.name = sourceGo.name + "(Clone)";
            if (parent != null) clone.transform.SetParentNoActivation(parent, false);

            // Copy component fields, remapping references inside the cloned hierarchy.
            foreach (var pair in map)
            {
                if (pair.Key is Component src && pair.Value is Component dst && !(src is Transform))
                {
                    CopyFields(src, dst, map);
                    dst.OnCloned(src);
                }
            }

            Transform t = clone.transform;
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;

            // Bring it to life: live objects are registered and wake if active.
            World.Register(clone);
            if (clone.activeInHierarchy) World.Activate(clone);

            if (original is Component) return map[original];
            return clone;
        }

        static GameObject CopyStructure(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = GameObject.CreateRaw(src.name, src.transform is RectTransform);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.activeSelfField = src.activeSelfField;
            map[src] = dst;

            Transform st = src.transform, dt = dst.transform;
            dt.localPositionField = st.localPositionField;
            dt.localRotationField = st.localRotationField;
            dt.localScaleField = st.localScaleField;
            if (st is RectTransform srt && dt is RectTransform drt)
            {
                drt.sizeDelta = srt.sizeDelta;
                drt.anchorMin = srt.anchorMin;
                drt.anchorMax = srt.anchorMax;
                drt.pivot = srt.pivot;
            }
            map[st] = dt;

            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.AttachRaw(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children.ToArray())
            {
                if (child.gameObject.destroyed) continue;
                GameObject childCopy = CopyStructure(child.gameObject, map);
                childCopy.transform.AttachToParentRaw(dt);
            }
            return dst;
        }

        /// <summary>
        /// Copies every instance field declared below Component/Behaviour/MonoBehaviour. References to
        /// objects inside the copied hierarchy point to their copies; arrays, lists, dictionaries and
        /// plain serializable classes are copied, not shared.
        /// </summary>
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
                // Unity's Instantiate copies only serialized fields. Fields that are private
                // without SerializeField, and dictionaries, keep the values the new instance's
                // constructor gave them. This stub copies every declared field, so such state is
                // carried over, or shared when depth exceeds 8.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is UnityEngine.Events.UnityEventBase ev) return ev.CloneWith(map);
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate || depth > 8) return value;
            if (value is Array arr)
            {
                Array copy = (Array)arr.Clone();
                if (arr.Rank == 1 && !type.GetElementType().IsPrimitive)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (object item in (System.Collections.IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var dict = (System.Collections.IDictionary)Activator.CreateInstance(type);
                foreach (System.Collections.DictionaryEntry e in (System.Collections.IDictionary)value)
                    dict[CopyValue(e.Key, map, depth + 1)] = CopyValue(e.Value, map, depth + 1);
                return dict;
            }
            if (!type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null
                && type.Assembly != typeof(object).Assembly)
            {
                object copy = ShallowCopy(value);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }

        static bool IsObjectType(Type t) { return t != null && typeof(Object).IsAssignableFrom(t); }

        static readonly MethodInfo memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static object ShallowCopy(object o) { return memberwiseClone.Invoke(o, null); }
    }
}
