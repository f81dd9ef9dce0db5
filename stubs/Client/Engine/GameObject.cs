// Stand-in for the engine's GameObject: a named, activatable holder of components with a transform
// (always a RectTransform here); AddComponent, GetComponent, GetComponentInChildren, SetActive and
// GameObject.Find (a name or an "a/b/c" path, active objects only).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool selfActive = true, keep, hidden;
        readonly RectTransform rect;

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var type in components) AddComponent(type);
        }

        // Without lifecycle: the cloner fills it in before anything is woken.
        internal GameObject(string name)
        {
            this.name = name;
            rect = new RectTransform();
            Attach(rect);
            Engine.Objects.Add(this);
        }

        public Transform transform => rect;
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && !destroyed && (rect.parentT is null || rect.parentT.go.activeInHierarchy);

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return rect;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) is null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy && !Engine.Loading) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps)
                if (!c.destroyed && c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        // The object itself always, then its active children, depth first.
        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            if (found != null) return found;
            foreach (var child in rect.children)
            {
                if (!child.go.selfActive) continue;
                found = child.go.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public void SetActive(bool value)
        {
            // A destroyed object is left as it is, without error; Unity throws a
            // MissingReferenceException.
            if (selfActive == value || destroyed) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in Engine.Objects.ToArray())
            {
                if (go.destroyed || go.hidden || !go.activeInHierarchy) continue;
                Transform t = go.rect;
                int i = parts.Length - 1;
                while (i >= 0 && t is not null && t.name == parts[i]) { t = t.parentT; i--; }
                if (i < 0 && (!rooted || t is null)) return go;
            }
            return null;
        }
    }
}
