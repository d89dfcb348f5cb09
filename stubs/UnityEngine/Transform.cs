// Stand-in for Unity's UnityEngine.Transform (position, rotation, scale and hierarchy): not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object's position, rotation and scale relative to its parent, its place in the
    /// hierarchy, and the world values derived from them.
    /// </summary>
    public class Transform : Component
    {
        /// <summary>
        /// The children in sibling order.
        /// </summary>
        internal readonly List<Transform> children = new List<Transform>();

        private Transform parentTransform;
        private Vector3 localPositionValue = Vector3.zero;
        private Quaternion localRotationValue = Quaternion.identity;
        private Vector3 localScaleValue = Vector3.one;

        /// <summary>
        /// The Euler angles last set through localEulerAngles, read back as long as the rotation
        /// has not been set another way (so repeated reads and writes stay stable).
        /// </summary>
        private Vector3? localEulerHint;

        public Transform parent => parentTransform;

        public int childCount => children.Count;

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set
            {
                localRotationValue = value;
                localEulerHint = null;
            }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Vector3 localEulerAngles
        {
            get
            {
                if (localEulerHint.HasValue)
                {
                    Vector3 hint = localEulerHint.Value;
                    return new Vector3(Mathf.Repeat(hint.x, 360f), Mathf.Repeat(hint.y, 360f), Mathf.Repeat(hint.z, 360f));
                }
                return localRotationValue.eulerAngles;
            }
            set
            {
                localRotationValue = Quaternion.Euler(value);
                localEulerHint = value;
            }
        }

        public Vector3 position
        {
            get { return HasParent ? parentTransform.TransformPoint(localPositionValue) : localPositionValue; }
            set { localPositionValue = HasParent ? parentTransform.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return HasParent ? parentTransform.rotation * localRotationValue : localRotationValue; }
            set { localRotation = HasParent ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// The world scale: the product of the scales up the hierarchy (rotations ignored).
        /// </summary>
        public Vector3 lossyScale => HasParent ? Vector3.Scale(parentTransform.lossyScale, localScaleValue) : localScaleValue;

        public Vector3 right => rotation * Vector3.right;

        /// <summary>
        /// The matrix taking local points to world points.
        /// </summary>
        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Vector3 origin = TransformPoint(Vector3.zero);
                Vector3 axisX = TransformPoint(Vector3.right) - origin;
                Vector3 axisY = TransformPoint(Vector3.up) - origin;
                Vector3 axisZ = TransformPoint(new Vector3(0f, 0f, 1f)) - origin;
                return new Matrix4x4(
                    new Vector4(axisX.x, axisX.y, axisX.z, 0f),
                    new Vector4(axisY.x, axisY.y, axisY.z, 0f),
                    new Vector4(axisZ.x, axisZ.y, axisZ.z, 0f),
                    new Vector4(origin.x, origin.y, origin.z, 1f));
            }
        }

        private bool HasParent => (object)parentTransform != null;

        /// <summary>
        /// A point in this transform's local space, in world space.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, point);
            return HasParent ? parentTransform.TransformPoint(inParent) : inParent;
        }

        /// <summary>
        /// A world point, in this transform's local space (a zero scale axis gives 0).
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = HasParent ? parentTransform.InverseTransformPoint(point) : point;
            Vector3 unrotated = Quaternion.Inverse(localRotationValue) * (inParent - localPositionValue);
            return Divide(unrotated, localScaleValue);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// The index among the parent's children (0 for a root).
        /// </summary>
        public int GetSiblingIndex()
        {
            return HasParent ? parentTransform.children.IndexOf(this) : 0;
        }

        /// <summary>
        /// Moves this transform under parent (null: a root), as its last child. With
        /// worldPositionStays the world position, rotation and scale are kept; otherwise the
        /// local values are. Then the object's activity is updated for its new parents.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(parent, parentTransform))
            {
                return;
            }
            for (Transform t = parent; t is not null; t = t.parentTransform)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Transform: cannot be parented under itself", this);
                    return;
                }
            }

            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;

            DetachFromParent();
            parentTransform = parent;
            if (HasParent)
            {
                parent.children.Add(this);
            }

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScaleValue = HasParent ? Divide(worldScale, parent.lossyScale) : worldScale;
            }

            gameObject.OnParentChanged();
        }

        /// <summary>
        /// Takes this transform out of its parent's children, with no messages (for the core's
        /// destroy).
        /// </summary>
        internal void DetachFromParent()
        {
            if (HasParent)
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
            }
        }

        /// <summary>
        /// Copies the local position, rotation and scale of other (for Instantiate).
        /// </summary>
        internal virtual void CopyLocalFrom(Transform other)
        {
            localPositionValue = other.localPositionValue;
            localRotationValue = other.localRotationValue;
            localScaleValue = other.localScaleValue;
            localEulerHint = other.localEulerHint;
        }

        /// <summary>
        /// Component-wise value / by, with 0 where by is 0.
        /// </summary>
        private static Vector3 Divide(Vector3 value, Vector3 by)
        {
            return new Vector3(Divide(value.x, by.x), Divide(value.y, by.y), Divide(value.z, by.z));
        }

        private static float Divide(float value, float by)
        {
            return by == 0f ? 0f : value / by;
        }
    }
}
