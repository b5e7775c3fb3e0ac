// Stand-in for Unity's UnityEngine.Object, Component, Behaviour and MonoBehaviour: only the members
// the project calls, so its scripts can run without the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything a scene holds; a destroyed object equals null, as in Unity.
    /// </summary>
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return this.objectName; }
            set { this.objectName = value; }
        }

        /// <summary>
        /// A GameObject leaves the scene with its components and children.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).Leave();
        }

        /// <summary>
        /// Copies the object of original, its children and their components; references inside
        /// the copied hierarchy point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = source.Copy(null, copies);
            foreach (KeyValuePair<object, object> pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    Serializer.CopyFields(pair.Key, pair.Value, copies);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)copies[original];
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = (object)a == null || a.destroyed;
            bool bIsNull = (object)b == null || b.destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// A part attached to a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        public override string name
        {
            get { return this.gameObject.name; }
            set { this.gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return this.gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return this.gameObject.GetComponents<T>();
        }
    }

    /// <summary>
    /// A component that can be switched off.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// A script; EngineLoop calls its Start, Update and LateUpdate.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }
}
