// Stand-in for Unity's Time, Random, Debug, Cursor and JsonUtility, and for the engine's own frame
// loop (EngineLoop, which a host calls): only what the project uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// The frame's times, set by EngineLoop.Step.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>
    /// Random numbers.
    /// </summary>
    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>
        /// From min up to, not including, max; min when the range is empty.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }
    }

    /// <summary>
    /// The engine's log, written to standard error.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// The system cursor.
    /// </summary>
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    /// <summary>
    /// Writes an object's public fields as JSON, enums as numbers.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });
        }
    }

    /// <summary>
    /// The engine's frame loop, for the host to call.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>
        /// Runs one frame: Start once for each enabled MonoBehaviour of an active object (all
        /// Starts before the frame's Updates), then every Update, then every LateUpdate, in
        /// creation order. An exception is logged with the component's name and the frame goes
        /// on, as in Unity; then the keys' and mouse buttons' "down" state expires.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.unscaledDeltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour behaviour in running().Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                call(behaviour, "Start");
            }
            foreach (string method in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour behaviour in running().Where(behaviour => behaviour.started))
                    call(behaviour, method);
            }
            Input.EndFrame();
        }

        /// <summary>
        /// Empties the scene and resets the input and the clock.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject gameObject in GameObject.scene.ToList())
                gameObject.Leave();
            Input.Reset();
            Time.time = 0f;
        }

        private static List<MonoBehaviour> running()
        {
            return GameObject.sceneComponents.OfType<MonoBehaviour>().Where(behaviour => !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy).ToList();
        }

        private static void call(MonoBehaviour behaviour, string methodName)
        {
            if (behaviour.destroyed || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
                return;
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException exception)
            {
                Console.Error.WriteLine(behaviour.GetType().Name + " on " + behaviour.name + ": " + exception.InnerException);
            }
        }
    }
}
