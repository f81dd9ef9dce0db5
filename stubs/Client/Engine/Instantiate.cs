// Stand-in for the engine's Instantiate (internal): clones a GameObject with its children and
// components. Each component is a new instance (its field initializers run) given the original's
// serialized fields (public or [SerializeField], of a serializable type; all fields for the engine's
// own components), shallow, except that references to objects inside the original hierarchy point
// to their clones, lists and arrays are copied, and UnityEvent listeners whose target lies in the
// hierarchy call the clone. Awake runs on the clone at once when it is active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null) return original.ShallowCopy();

            var clones = new Dictionary<Object, Object>();
            var root = CopyTree(source, clones);
            root.name = source.name + "(Clone)";
            foreach (var pair in clones)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, clones);
            if (parent is not null) root.transform.Reparent(parent);
            if (root.activeInHierarchy && !Engine.Loading) Engine.Activate(root);
            return original is Component component ? clones[component] : root;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> clones)
        {
            var go = new GameObject(source.name) { selfActive = source.selfActive };
            Transform from = source.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localRotation = from.localRotation;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            clones[source] = go;
            clones[from] = to;
            foreach (var c in source.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                go.Attach(copy);
                clones[c] = copy;
            }
            foreach (var child in from.children)
                CopyTree(child.go, clones).transform.Reparent(to);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> clones)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), clones));
                }
            }
        }

        static bool Serializable(Type t)
        {
            // Any value type passes here, so a struct field without [Serializable] is copied to
            // the clone. Unity serializes only primitives, enums, its own built-in structs and
            // [Serializable] structs.
            if (t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            // A list of lists passes this test and is copied, although Unity does not serialize
            // nested collections.
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsSerializable && t.Assembly != typeof(object).Assembly;
        }

        static object Remap(object value, Dictionary<Object, Object> clones)
        {
            switch (value)
            {
                case Object o: return clones.TryGetValue(o, out var clone) ? clone : o;
                case Events.UnityEventBase e: return e.Rebound(clones);
                case RectOffset r: return r.Copy();
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++) array.SetValue(Remap(a.GetValue(i), clones), i);
                    return array;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Remap(item, clones));
                    return copy;
                // Instances of [Serializable] classes land here, so the clone shares them with the
                // original; Unity gives the clone its own copy.
                default: return value;
            }
        }
    }
}
