// A plain stand-in for the Unity engine, not the engine: the transform hierarchy, with local and
// world placement and no scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each transform's parent link and its parent's child list in step, and derives world
    /// position and rotation on every read by walking up the parents, so a stored local value is
    /// the only truth; SetParent by default rewrites the local values so the world placement is
    /// unchanged.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform m_Parent;
        [NonSerialized] readonly List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) { return m_Children[index]; }

        public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * localPosition; }
            set { localPosition = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        /// <summary>Keeps the world placement.</summary>
        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (m_Parent != null)
                m_Parent.m_Children.Remove(this);
            m_Parent = newParent;
            if (newParent != null)
                newParent.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            if (newParent != null && gameObject.activeInHierarchy)
                Engine.AwakeTree(gameObject);
        }

        /// <summary>Moves along the transform's own axes.</summary>
        public void Translate(Vector3 translation) { position += rotation * translation; }

        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

        /// <summary>A child by name, inactive ones too; a path "A/B" walks down.</summary>
        public Transform Find(string name)
        {
            Transform found = this;
            foreach (string part in name.Split('/'))
            {
                found = found.m_Children.Find(c => c.gameObject.name == part);
                if (found == null)
                    return null;
            }
            return found;
        }

        public Transform FindChild(string name) { return Find(name); }

        /// <summary>True for the transform itself too.</summary>
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (t == parent)
                    return true;
            }
            return false;
        }

        internal override void OnDestroyed()
        {
            if (m_Parent != null)
                m_Parent.m_Children.Remove(this);
        }
    }
}
