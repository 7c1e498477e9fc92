// Stand-in for UnityEngine's Transform: the parent/child tree and the local position, rotation and
// scale, with world values worked out through the parents (not Unity's code).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionValue = Vector3.zero;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;

        internal Transform()
        {
        }

        /// <summary>Setting it moves this object under the new parent (at the end of its children),
        /// keeping its world position.</summary>
        public Transform parent
        {
            get { return parentValue; }
            // Only the world position is kept here; local rotation and scale stay as they were,
            // unlike Unity, whose parent setter also keeps the world rotation and scale.
            set
            {
                Vector3 world = position;
                SetParentRaw(value);
                position = world;
            }
        }

        internal void SetParentRaw(Transform value)
        {
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
            }
            parentValue = value;
            if (value != null)
            {
                value.children.Add(this);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>The child of that name; a name with '/' walks down a path.</summary>
        public Transform Find(string name)
        {
            Transform cur = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in cur.children)
                {
                    if (c.gameObjectValue.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                cur = next;
            }
            return cur;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
            set { localRotationValue = Quaternion.Euler(value); }
        }

        internal Vector3 lossyScale
        {
            get
            {
                return parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentValue == null)
                {
                    return localPositionValue;
                }
                return parentValue.position + parentValue.rotation * Vector3.Scale(parentValue.lossyScale, localPositionValue);
            }
            set
            {
                if (parentValue == null)
                {
                    localPositionValue = value;
                    return;
                }
                Vector3 rel = parentValue.rotation.Inverse() * (value - parentValue.position);
                Vector3 s = parentValue.lossyScale;
                localPositionValue = new Vector3(Div(rel.x, s.x), Div(rel.y, s.y), Div(rel.z, s.z));
            }
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public Quaternion rotation
        {
            get
            {
                return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue;
            }
            set
            {
                localRotationValue = parentValue == null ? value : parentValue.rotation.Inverse() * value;
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>Turns about the object's own axes (z, then x, then y), in degrees.</summary>
        public void Rotate(Vector3 eulers)
        {
            localRotationValue = localRotationValue * Quaternion.Euler(eulers);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        /// <summary>Turns the object about a world axis through a world point.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
