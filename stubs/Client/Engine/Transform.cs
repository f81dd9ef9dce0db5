// Stand-in for the engine's Transform and RectTransform: the parent/child hierarchy with sibling
// order, local position, scale and rotation. No layout: position is the sum of the local positions
// up the chain, anchoredPosition is the local x/y, and rect comes from sizeDelta around the centre.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // Parent rotation and scale are ignored on both get and set, whereas Unity transforms
            // localPosition through the parent's full rotation and scale.
            get => parentT is null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT is null ? value : value - parentT.position;
        }

        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent
        {
            get => parentT;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (var t = p; t is not null; t = t.parentT)
                if (ReferenceEquals(t, this)) { Debug.LogError("Cannot make " + name + " a child of itself or its own child."); return; }
            var world = position;
            bool was = go.activeInHierarchy;
            Reparent(p);
            if (worldPositionStays) position = world;
            if (was != go.activeInHierarchy) Engine.ActiveChanged(go);
        }

        internal void Reparent(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public int GetSiblingIndex() => parentT is null ? Engine.Roots().IndexOf(go) : parentT.children.IndexOf(this);

        public void SetAsFirstSibling()
        {
            // A root object keeps its place here, while Unity also moves a root to the front of
            // its scene's root objects.
            if (parentT is null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(0, this);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// Pivot and anchors play no part here, while Unity offsets the rect by the pivot and sizes
        /// it from stretched anchors as well.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
