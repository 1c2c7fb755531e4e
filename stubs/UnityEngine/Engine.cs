// Stand-in for the Unity engine: the frame runner (not a Unity API), time, device input and the
// application, settable by the host. Exceptions thrown by messages are caught, printed to stderr and
// counted, as Unity's console does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Time.time moves by this fixed step on each Frame, unlike Unity, where it follows the
        /// real time that has passed.
        /// </summary>
        public const float FrameStep = 1f / 30f;
        public static int exceptionCount;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // One frame: pending Starts, then Update, then coroutines; time moves by a fixed step.
        public static void Frame()
        {
            Graphics.drawn.Clear();
            List<MonoBehaviour> behaviours = Running();
            // A coroutine started during this frame resumes in the next one.
            List<(MonoBehaviour, Coroutine)> waiting = new List<(MonoBehaviour, Coroutine)>();
            foreach (MonoBehaviour b in behaviours)
                foreach (Coroutine c in b.coroutines) waiting.Add((b, c));
            foreach (MonoBehaviour b in behaviours)
                if (IsRunning(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in behaviours)
                if (IsRunning(b) && b.started) Call(b, "Update");
            foreach ((MonoBehaviour b, Coroutine c) in waiting)
                if (b.coroutines.Contains(c)) b.Step(c);
            Time.time += FrameStep;
        }

        // The editor's scene view pass; the player never runs it.
        public static void DrawGizmos()
        {
            Gizmos.lines.Clear();
            Gizmos.spheres.Clear();
            foreach (MonoBehaviour b in Running()) Call(b, "OnDrawGizmos");
        }

        // Disables and forgets every object, and the exceptions counted (for tests).
        public static void Reset()
        {
            Clear();
            exceptionCount = 0;
        }

        internal static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && go.activeInHierarchy) go.Deactivate();
            objects.Clear();
            Graphics.drawn.Clear();
            Object.destroyed.Clear();
        }

        public static bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                exceptionCount++;
                Console.Error.WriteLine(e);
                return false;
            }
        }

        internal static void Call(object target, string message)
        {
            MethodInfo method = target.GetType().GetMethod(message, Flags, null, Type.EmptyTypes, null);
            if (method != null) Guard(() => method.Invoke(target, null));
        }

        private static bool IsRunning(MonoBehaviour b) => b.enabled && b.isEnabledNow && b.gameObject.activeInHierarchy;

        private static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is MonoBehaviour b && IsRunning(b)) found.Add(b);
            return found;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Any code can write it here, while Unity's Time.time is read-only.
        /// </summary>
        public static float time;
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed here, unlike Unity, which reports the real screen.
        /// </summary>
        public static int width = 600, height = 800;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope;
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public class Gyroscope
    {
        /// <summary>
        /// This is a plain flag here, while in Unity setting it starts or stops the sensor.
        /// </summary>
        public bool enabled;
        public Vector3 gravity;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static readonly Gyroscope gyro = new Gyroscope();
        public static Vector3 acceleration;
    }

    public static class Application
    {
        public static readonly List<string> openedUrls = new List<string>();

        /// <summary>
        /// Always true here, unlike Unity, where edit mode gives false.
        /// </summary>
        public static bool isPlaying => true;

        /// <summary>
        /// Only prints and records the URL, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
            openedUrls.Add(url);
        }
    }
}
