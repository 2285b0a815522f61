// Stand-in for the Unity engine (UnityEngine): Transform, turning about z only (a 2D game).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, rotation and scale in a hierarchy.
    /// </summary>
    public class Transform : Component
    {
        [NonSerialized] private Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private float m_LocalAngle;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        /// <summary>
        /// Only the z angle is kept: x and y of any rotation assigned here or through rotation are
        /// dropped, where Unity keeps a full 3D rotation.
        /// </summary>
        public Quaternion localRotation { get { return Quaternion.Euler(0, 0, m_LocalAngle); } set { m_LocalAngle = value.eulerAngles.z; } }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, Angle); }
            set { m_LocalAngle = value.eulerAngles.z - (parent != null ? parent.Angle : 0); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }

        public Vector3 position
        {
            get { return parent != null ? parent.position + Quaternion.Euler(0, 0, parent.Angle) * Scale(m_LocalPosition, parent.LossyScale, false) : m_LocalPosition; }
            set { m_LocalPosition = parent != null ? Scale(Quaternion.Euler(0, 0, -parent.Angle) * (value - parent.position), parent.LossyScale, true) : value; }
        }

        private float Angle { get { return m_LocalAngle + (parent != null ? parent.Angle : 0); } }
        private Vector3 LossyScale { get { return parent != null ? Scale(m_LocalScale, parent.LossyScale, false) : m_LocalScale; } }

        /// <summary>
        /// Keeps the world position and rotation.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            float worldAngle = Angle;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            parentTransform?.children.Add(this);
            position = worldPosition;
            rotation = Quaternion.Euler(0, 0, worldAngle);
            EngineHost.Refresh(gameObject);
        }

        private static Vector3 Scale(Vector3 v, Vector3 s, bool divide)
        {
            return divide ? new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z)) : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
        }

        private static float Div(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }
    }
}
