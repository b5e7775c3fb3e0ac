// Stand-in for Unity's Animator, Rigidbody, audio, collider, camera and physics types: only the
// members the project calls, so its scripts can run without the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the parameters that are set, so a run can read them back; a set trigger reads true.
    /// </summary>
    public class Animator : Behaviour
    {
        private Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) { this.parameters[name] = true; }
        public void SetFloat(string name, float value) { this.parameters[name] = value; }
        public void SetInteger(string name, int value) { this.parameters[name] = value; }
        public void SetBool(string name, bool value) { this.parameters[name] = value; }

        public float GetFloat(string name) { return this.get<float>(name); }
        public int GetInteger(string name) { return this.get<int>(name); }
        public bool GetBool(string name) { return this.get<bool>(name); }

        private T get<T>(string name)
        {
            object value;
            return this.parameters.TryGetValue(name, out value) ? (T)value : default(T);
        }
    }

    /// <summary>
    /// Moves its object; there is no simulation.
    /// </summary>
    public class Rigidbody : Component
    {
        public void MovePosition(Vector3 position)
        {
            this.transform.position = position;
        }
    }

    /// <summary>
    /// Plays nothing aloud; it records that a clip was played.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            this.isPlaying = true;
        }
    }

    /// <summary>
    /// A sound asset; empty here.
    /// </summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// An image asset; empty here.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// A sphere around its object's position that rays can hit.
    /// </summary>
    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// A 60 degree vertical view over a 1920 by 1080 screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return GameObject.sceneComponents.OfType<Camera>().FirstOrDefault(camera => camera.enabled && camera.gameObject.activeInHierarchy); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float height = (float)Math.Tan(Math.PI / 6.0);
            Vector3 view = new Vector3((position.x / 1920f * 2f - 1f) * height * 1920f / 1080f, (position.y / 1080f * 2f - 1f) * height, 1f);
            return new Ray(this.transform.position, this.transform.rotation * view);
        }
    }

    /// <summary>
    /// A half-line from origin along direction.
    /// </summary>
    public struct Ray
    {
        internal Vector3 origin;
        internal Vector3 direction;

        internal Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction / Vector3.Distance(direction, Vector3.zero);
        }
    }

    /// <summary>
    /// What a ray met.
    /// </summary>
    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    /// <summary>
    /// Ray tests against the scene's sphere colliders.
    /// </summary>
    public static class Physics
    {
        /// <summary>
        /// Finds the nearest SphereCollider of an active object that the ray meets within
        /// maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (SphereCollider collider in GameObject.sceneComponents.OfType<SphereCollider>().Where(c => c.gameObject.activeInHierarchy).ToList())
            {
                Vector3 toCenter = collider.transform.position - ray.origin;
                float along = Vector3.Dot(toCenter, ray.direction);
                float squaredMiss = Vector3.Dot(toCenter, toCenter) - along * along;
                float squaredRadius = collider.radius * collider.radius;
                if (squaredMiss > squaredRadius)
                    continue;
                float enter = along - Mathf.Sqrt(squaredRadius - squaredMiss);
                if (enter < 0f)
                    enter = along + Mathf.Sqrt(squaredRadius - squaredMiss);
                if (enter >= 0f && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }
}
