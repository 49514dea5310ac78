// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform — the hierarchy (parent, children,
// siblings, Find), local/world position (parent's position + local; scale is not applied), rotation, scale;
// RectTransform's size, anchors, pivot and offsets (anchoredPosition is localPosition's x, y).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _pos, _scale = Vector3.one;
        Quaternion _rot = Quaternion.identity;
        public bool hasChanged = true;

        public Vector3 localPosition { get { return _pos; } set { _pos = value; hasChanged = true; } }
        public Vector3 position
        {
            // In this stub the world position is the parent's world position plus the local one,
            // without the parent's rotation, whereas Unity rotates and scales the local position
            // by the parent before adding it.
            get { return _parent == null ? _pos : _parent.position + _pos; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }
        public Quaternion localRotation { get { return _rot; } set { _rot = value; hasChanged = true; } }
        public Quaternion rotation
        {
            get { return _parent == null ? _rot : _parent.rotation * _rot; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localScale { get { return _scale; } set { _scale = value; hasChanged = true; } }

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == null) parent = null;
            if (ReferenceEquals(parent, _parent)) return;
            Vector3 wp = position;
            Quaternion wr = rotation;
            bool before = gameObject.activeInHierarchy;
            Attach(parent);
            if (worldPositionStays) { position = wp; rotation = wr; }
            if (before != gameObject.activeInHierarchy && Engine.Live(gameObject)) Engine.SetTreeActive(gameObject, !before);
        }

        internal void Attach(Transform p)
        {
            if ((object)_parent != null) _parent.children.Remove(this);
            _parent = p;
            if ((object)p != null) p.children.Add(this);
            hasChanged = true;
        }

        /// <summary>
        /// A transform without a parent gives 0 here; Unity gives its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            // Without a parent this stub does nothing, while Unity reorders the transform among
            // the scene's root objects.
            if (_parent == null) return;
            var l = _parent.children;
            l.Remove(this);
            l.Insert(Mathf.Clamp(index, 0, l.Count), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        // A path of child names ("a/b"), inactive children included.
        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        internal virtual void CopyFrom(Transform s) { _pos = s._pos; _rot = s._rot; _scale = s._scale; }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }
        public Rect rect
        {
            get
            {
                var s = sizeDelta;
                var p = parent as RectTransform;
                if (p != null) s += Vector2.Scale(anchorMax - anchorMin, p.rect.size);
                return new Rect(-s.x * pivot.x, -s.y * pivot.y, s.x, s.y);
            }
        }

        internal override void CopyFrom(Transform s)
        {
            base.CopyFrom(s);
            var r = (RectTransform)s;
            anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta;
        }
    }
}
