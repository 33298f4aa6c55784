// Stand-in for Unity's Transform and RectTransform (Unity is the host and is not rebuilt): parent, ordered children and local placement; world values compose the parents.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        // Setting the parent keeps the world placement, as in Unity.
        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public int childCount => children.Count;

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException in this stub, where
        /// Unity throws its own out-of-bounds exception.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        internal Transform root => parentTransform == null ? this : parentTransform.root;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        // The world scale, ignoring the skew a rotated parent can add.
        internal Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        // A direction or size from local to world space: scaled and rotated, not moved.
        public Vector3 TransformVector(Vector3 vector) => rotation * Vector3.Scale(lossyScale, vector);

        private Vector3 TransformPoint(Vector3 point) => position + TransformVector(point);

        private Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        private static float Divide(float value, float by) => by == 0 ? 0 : value / by;

        public Matrix4x4 localToWorldMatrix =>
            Matrix4x4.Multiply(parentTransform == null ? Matrix4x4.Identity() : parentTransform.localToWorldMatrix,
                Matrix4x4.Multiply(Matrix4x4.Translate(localPosition), Matrix4x4.Multiply(Matrix4x4.Rotate(localRotation), Matrix4x4.Scale(localScale))));

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                var inverseScale = new Vector3(Divide(1, localScale.x), Divide(1, localScale.y), Divide(1, localScale.z));
                Matrix4x4 inverseLocal = Matrix4x4.Multiply(Matrix4x4.Scale(inverseScale),
                    Matrix4x4.Multiply(Matrix4x4.Rotate(Quaternion.Inverse(localRotation)), Matrix4x4.Translate(localPosition * -1)));
                return parentTransform == null ? inverseLocal : Matrix4x4.Multiply(inverseLocal, parentTransform.worldToLocalMatrix);
            }
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            SceneData scene = root.gameObject.rootScene;
            Detach();
            SceneManager.RemoveRoot(gameObject);
            if (newParent == null)
            {
                SceneManager.AddRoot(gameObject, scene);
            }
            else
            {
                AttachTo(newParent);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = newParent == null ? new Vector3(1, 1, 1) : newParent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
        }

        // Unity clamps the index to the children's range.
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, unlike Unity, where SetSiblingIndex also
            // reorders the root objects of the scene.
            if (parentTransform == null)
            {
                return;
            }
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
        }

        // Finds a descendant by a path of child names separated by '/'.
        internal Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(child => child.gameObject.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        internal void AttachTo(Transform newParent)
        {
            parentTransform = newParent;
            newParent.children.Add(this);
        }

        internal void Detach()
        {
            parentTransform?.children.Remove(this);
            parentTransform = null;
        }

        // A copy made by Instantiate starts without links; the copier re-links it.
        internal void ResetHierarchyLinks()
        {
            parentTransform = null;
            children = new List<Transform>();
        }
    }

    // The anchors are taken to meet at one point at the parent's centre: the anchored position is the local x and y, and the
    // size is sizeDelta.
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Vector2 sizeDelta { get; set; }
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size) =>
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
    }
}
