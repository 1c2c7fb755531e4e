// Stand-in for the Unity engine: game objects, components and their lifecycle, written from the
// scripts' calls and Unity's documented order (Awake then OnEnable on activation, parent before
// children; OnDisable on deactivation; messages found by reflection, private ones included).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { DontRequireReceiver }

    public class GameObject
    {
        public string name;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the component types given, only RectTransform is used, to choose the transform,
            // while Unity also adds every other listed component.
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            Serialization.Fill(component);
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Wake();
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T found) return found;
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components) if (c is T t) found.Add(t);
            foreach (Transform child in transform.children) child.gameObject.Collect(found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy) Activate();
            else if (wasActive && !activeInHierarchy) Deactivate();
        }

        private void Activate()
        {
            foreach (Component c in components.ToArray()) if (c is MonoBehaviour behaviour) behaviour.Wake();
            foreach (Transform child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Component c in components.ToArray()) if (c is MonoBehaviour behaviour) behaviour.Sleep();
            foreach (Transform child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.Deactivate();
        }

        /// <summary>
        /// Inactive objects get the message too here, while Unity sends no messages to inactive
        /// objects.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo withValue = value == null ? null : Array.Find(c.GetType().GetMethods(Engine.Flags), m => m.Name == methodName
                    && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                if (withValue != null) Engine.Guard(() => withValue.Invoke(c, new[] { value }));
                else Engine.Call(c, methodName);
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }
    }

    // Destroy frees an object's native memory; the stand-in only records what was destroyed.
    public class Object
    {
        public static readonly List<Object> destroyed = new List<Object>();

        /// <summary>
        /// Destroyed objects still compare unequal to null here, unlike Unity, whose == treats them
        /// as null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) destroyed.Add(obj);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get; private set; }

        // Children do not follow a moving parent (no job moves one), so local = world less the parent's.
        public Vector3 localPosition
        {
            // The parent's rotation and scale are ignored, unlike Unity, where localPosition is
            // measured in the parent's rotated and scaled space.
            get => parent == null ? position : position - parent.position;
            set => position = parent == null ? value : parent.position + value;
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public int childCount => children.Count;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// A root object always gives 0 here, unlike Unity, which gives its place among the scene's
        /// root objects.
        /// </summary>
        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so switching it calls no OnDisable or OnEnable, unlike
        /// Unity's enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, isEnabledNow;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal void Wake()
        {
            if (!awoken) { awoken = true; Engine.Call(this, "Awake"); }
            if (enabled && !isEnabledNow) { isEnabledNow = true; Engine.Call(this, "OnEnable"); }
        }

        internal void Sleep()
        {
            coroutines.Clear();
            if (isEnabledNow) { isEnabledNow = false; Engine.Call(this, "OnDisable"); }
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            coroutines.RemoveAll(c => c.root == routine);
        }

        // Runs the routine to its next yield; a yielded IEnumerator runs nested.
        internal void Step(Coroutine coroutine)
        {
            while (coroutine.stack.Count > 0)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool more = false;
                if (!Engine.Guard(() => more = top.MoveNext())) break;
                if (!more) { coroutine.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { coroutine.stack.Push(nested); continue; }
                // Any other yielded value, WaitForFixedUpdate included, waits one Frame here,
                // while Unity waits for the next physics step.
                return;
            }
            coroutines.Remove(coroutine);
        }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

        internal Coroutine(IEnumerator routine) { root = routine; stack.Push(routine); }
    }

    public sealed class WaitForFixedUpdate { }

    public class ScriptableObject
    {
        public string name;

        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // Unity calls the new instance's Awake and OnEnable, but this stub calls neither.
            T instance = new T();
            Serialization.Fill(instance);
            return instance;
        }
    }

    // Unity's serializer leaves no public field of a [Serializable] class null, nor an array of a
    // serializable type (it is empty).
    internal static class Serialization
    {
        internal static void Fill(object target)
        {
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                if (field.GetValue(target) != null) continue;
                if (type.IsArray && type.GetArrayRank() == 1 && IsSerializable(type.GetElementType()))
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsClass && !type.IsArray && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false))
                {
                    object value = Activator.CreateInstance(type);
                    Fill(value);
                    field.SetValue(target, value);
                }
            }
        }

        private static bool IsSerializable(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type.Namespace == "UnityEngine"
                || typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)
                || type.IsDefined(typeof(SerializableAttribute), false);
        }
    }

    public abstract class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The text is dropped here, while Unity keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
