// Stand-in for Unity's Transform: only the members the project calls, so its scripts can run
// without the engine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// An object's pose and its place in the hierarchy; the world pose is the parent's pose times
    /// the local pose (rotation and position, no scale). Enumerating it gives its children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        private List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        internal Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return this.parentTransform; }
        }

        public Vector3 position
        {
            get { return this.parent == null ? this.localPosition : this.parent.position + this.parent.rotation * this.localPosition; }
            set { this.localPosition = this.parent == null ? value : this.parent.rotation.Inverse() * (value - this.parent.position); }
        }

        public Quaternion rotation
        {
            get { return this.parent == null ? this.localRotation : this.parent.rotation * this.localRotation; }
            set { this.localRotation = this.parent == null ? value : this.parent.rotation.Inverse() * value; }
        }

        public Vector3 eulerAngles
        {
            get { return this.rotation.eulerAngles; }
            set { this.rotation = Quaternion.Euler(value); }
        }

        public int childCount
        {
            get { return this.children.Count; }
        }

        /// <summary>
        /// Keeps the world pose.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = this.position;
            Quaternion worldRotation = this.rotation;
            if (this.parentTransform != null)
                this.parentTransform.children.Remove(this);
            this.parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            this.position = worldPosition;
            this.rotation = worldRotation;
        }

        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        /// <summary>
        /// Moves along the transform's own axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            this.position = this.position + this.rotation * translation;
        }

        /// <summary>
        /// Turns the forward axis toward the point, keeping the up axis upright.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - this.position;
            float flat = Mathf.Sqrt(direction.x * direction.x + direction.z * direction.z);
            this.rotation = Quaternion.Euler(-Mathf.Atan2(direction.y, flat) * Mathf.Rad2Deg, Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0f);
        }

        public IEnumerator GetEnumerator()
        {
            return this.children.ToList().GetEnumerator();
        }
    }
}
