// Stand-in for the Unity engine's UnityEngine.Object: names, destroyed state ("fake null"), Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Gives objects Unity-like null comparison, where a destroyed object compares equal to null.
    /// Instantiate copies a whole hierarchy and points the copied components' references at the
    /// copies.
    /// </summary>
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }

        public int GetInstanceID() { return instanceId; }

        public override string ToString() { return name; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return instanceId; }

        // Destroy takes effect at the end of the frame, as in Unity.
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

        public static Object Instantiate(Object original) { return Clone(original, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Clone(original, null);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }

        /// <summary>
        /// Only the components on each root object itself are checked, inactive roots included, and
        /// children are never searched. Unity searches every active object in the scene.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject root in Engine.Roots())
            {
                Component c = root.FindComponent(typeof(T), false, true);
                if (c != null) return c as T;
            }
            return null;
        }

        // Deep copy of a hierarchy: the copy's references that pointed inside the original now point inside the copy.
        static Object Clone(Object original, Transform parent)
        {
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // Objects that are neither GameObjects nor components come back as the same
                // instance, while Unity's Instantiate makes a new copy of them.
                return original;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(srcGo, map);
            foreach (var pair in map)
            {
                if (pair.Value is Component comp && !(comp is Transform)) RemapFields(comp, map);
            }
            copy.name = srcGo.name + "(Clone)";
            copy.transform.SetParentInternal(parent != null ? parent : null);
            if (parent == null) Engine.AddRoot(copy);
            copy.transform.localPosition = srcGo.transform.localPosition;
            copy.transform.localRotation = srcGo.transform.localRotation;
            copy.transform.localScale = srcGo.transform.localScale;
            Engine.Activate(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            go.activeSelfValue = src.activeSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component cc = c.CloneForCopy();
                go.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParentInternal(go.transform);
            }
            return go;
        }

        static void RemapFields(Component comp, Dictionary<Object, Object> map)
        {
            for (Type t = comp.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.DeclaringType.Assembly == typeof(Object).Assembly && f.IsPrivate) continue;
                    object v = f.GetValue(comp);
                    if (v is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(comp, mapped);
                    }
                    else if (v is Array arr && !(v is string))
                    {
                        Array copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
                        f.SetValue(comp, copy);
                    }
                    else if (v is IList list && v.GetType().IsGenericType)
                    {
                        var copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list) copy.Add(e is Object oe && map.TryGetValue(oe, out Object me) ? me : e);
                        f.SetValue(comp, copy);
                    }
                }
            }
        }
    }
}
