// Stand-in for Unity's UnityEngine.Transform and RectTransform (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale of an object, and its place in the hierarchy.</summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        private Vector3 m_Position;
        private Quaternion m_Rotation = Quaternion.identity;
        private Vector3 m_Scale = Vector3.one;

        public Vector3 localPosition { get { return m_Position; } set { m_Position = value; } }
        public Quaternion localRotation { get { return m_Rotation; } set { m_Rotation = value; } }
        public Vector3 localScale { get { return m_Scale; } set { m_Scale = value; } }

        public Vector3 position
        {
            get { return m_Parent != null ? m_Parent.TransformPoint(m_Position) : m_Position; }
            set { m_Position = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return m_Parent != null ? m_Parent.rotation * m_Rotation : m_Rotation; }
            set { m_Rotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Parent and child scales are multiplied axis by axis, and rotations are left out. Unity
        /// derives lossyScale from the world matrix, so under a rotated parent with uneven scale
        /// the axes can swap there, but not here.
        /// </summary>
        public Vector3 lossyScale { get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_Scale) : m_Scale; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { return m_Parent != null ? m_Parent.root : this; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = go.activeInHierarchy;
            m_Parent?.children.Remove(this);
            m_Parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
                m_Scale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Host.ActiveChanged(go, was);
        }

        /// <summary>Finds a child by name or by a path such as "a/b" (inactive children too).</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.Find(c => !c.destroyed && c.go.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_Position + m_Rotation * Vector3.Scale(m_Scale, p);
            return m_Parent != null ? m_Parent.TransformPoint(v) : v;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(m_Rotation) * ((m_Parent != null ? m_Parent.InverseTransformPoint(p) : p) - m_Position);
            return new Vector3(Div(v.x, m_Scale.x), Div(v.y, m_Scale.y), Div(v.z, m_Scale.z));
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Rotate(Vector3 eulers) { m_Rotation = m_Rotation * Quaternion.Euler(eulers); }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        private static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        /// <summary>Puts another transform (a RectTransform) in this one's place on its object.</summary>
        internal void ReplaceWith(Transform t)
        {
            t.go = go;
            t.m_Position = m_Position;
            t.m_Rotation = m_Rotation;
            t.m_Scale = m_Scale;
            t.m_Parent = m_Parent;
            if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(this)] = t;
            t.children = children;
            foreach (Transform c in children) c.m_Parent = t;
            go.components[0] = t;
            go.m_Transform = t;
            destroyed = true;
        }
    }

    /// <summary>
    /// The transform of a UI element. The stand-in keeps every element's anchors on its parent's
    /// pivot, so the anchored position is the local position.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    }
}
