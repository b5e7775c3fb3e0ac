// Stand-in for Unity's GameObject and its serializer: only the members the project calls, so its
// scripts can run without the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// An object in the scene: a transform and a list of components.
    /// </summary>
    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Component> sceneComponents = new List<Component>();
        internal List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            this.transform = new Transform();
            this.transform.gameObject = this;
            scene.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return this.active; }
        }

        internal bool activeInHierarchy
        {
            get { return this.active && !this.destroyed && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            this.active = value;
        }

        public T GetComponent<T>()
        {
            return this.components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return this.components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Like Unity's serializer, gives the new component's null public strings, arrays, Lists,
        /// UnityEvents and [Serializable] classes an empty value.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, which runs a new MonoBehaviour's Awake and OnEnable inside
            // AddComponent, this stub calls neither.
            T component = new T();
            this.attach(component);
            Serializer.Fill(component, 0);
            return component;
        }

        private void attach(Component component)
        {
            component.gameObject = this;
            this.components.Add(component);
            sceneComponents.Add(component);
        }

        internal GameObject Copy(Transform parent, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(this.name);
            copy.active = this.active;
            copies[this] = copy;
            copies[this.transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = this.transform.localPosition;
            copy.transform.localRotation = this.transform.localRotation;
            foreach (Component component in this.components)
            {
                Component componentCopy = (Component)Activator.CreateInstance(component.GetType());
                copy.attach(componentCopy);
                copies[component] = componentCopy;
            }
            foreach (Transform child in this.transform)
                child.gameObject.Copy(copy.transform, copies);
            return copy;
        }

        /// <summary>
        /// Destruction happens at once in this stub, whereas Unity's Destroy waits until the end of
        /// the frame, and no OnDestroy is called here.
        /// </summary>
        internal void Leave()
        {
            foreach (Transform child in this.transform)
                child.gameObject.Leave();
            this.transform.SetParent(null);
            this.destroyed = true;
            foreach (Component component in this.components)
                component.destroyed = true;
            scene.Remove(this);
            sceneComponents.RemoveAll(component => component.destroyed);
        }
    }

    /// <summary>
    /// The serializer's rules for the kinds of public field it writes.
    /// </summary>
    internal static class Serializer
    {
        private static bool isList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool isSerializableClass(Type type)
        {
            return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(type);
        }

        private static IEnumerable<FieldInfo> fields(object target)
        {
            // Only public instance fields are taken here; Unity's serializer also writes
            // non-public fields marked SerializeField and skips public ones marked NonSerialized,
            // which this stub does not check.
            return target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
        }

        internal static void Fill(object target, int depth)
        {
            foreach (FieldInfo field in fields(target))
            {
                Type type = field.FieldType;
                object value = field.GetValue(target);
                if (value == null)
                {
                    if (type == typeof(string))
                        value = "";
                    else if (type.IsArray)
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (isList(type) || type == typeof(UnityEvent) || isSerializableClass(type))
                        value = Activator.CreateInstance(type);
                    field.SetValue(target, value);
                }
                if (value != null && isSerializableClass(type) && depth < 10)
                    Fill(value, depth + 1);
            }
        }

        internal static void CopyFields(object source, object target, Dictionary<object, object> copies)
        {
            foreach (FieldInfo field in fields(source))
                field.SetValue(target, copy(field.GetValue(source), copies));
        }

        private static object copy(object value, Dictionary<object, object> copies)
        {
            if (value == null || value is string)
                return value;
            Type type = value.GetType();
            if (value is Object)
                return copies.TryGetValue(value, out object mapped) ? mapped : value;
            if (value is Array array)
            {
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    result.SetValue(copy(array.GetValue(i), copies), i);
                return result;
            }
            if (isList(type))
            {
                IList result = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    result.Add(copy(item, copies));
                return result;
            }
            if (value is UnityEvent unityEvent)
            {
                UnityEvent result = new UnityEvent();
                // Every listener is copied here, including ones added with AddListener, while
                // Unity's Instantiate carries over only the persistent listeners wired in the
                // scene.
                foreach (UnityAction listener in unityEvent.listeners)
                {
                    object target;
                    if (listener.Target != null && copies.TryGetValue(listener.Target, out target))
                        result.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, listener.Method));
                    else
                        result.AddListener(listener);
                }
                return result;
            }
            if (isSerializableClass(type))
            {
                object result = Activator.CreateInstance(type);
                CopyFields(value, result, copies);
                return result;
            }
            return value;
        }
    }
}
