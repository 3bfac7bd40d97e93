// Plain stand-in for Unity's engine: objects, components and their messages, with only the
// members that the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, this stub ignores the rotation argument: only the position is set, and the
    /// copy is always active whatever the original's state.
    /// </summary>
    public class Object
    {
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>Copies an object with its components into the scene as name(Clone); a field
        /// that pointed at the original object points at the copy.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component clone = component.Copy();
                foreach (FieldInfo field in clone.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (field.GetValue(clone) == source) field.SetValue(clone, copy);
                copy.Add(clone);
            }
            copy.transform.position = position;
            return copy;
        }

        /// <summary>Removes the object from the scene at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Unlike Unity, which removes just the component when given one, this stub casts to
            // GameObject, so passing a component throws InvalidCastException.
            Engine.destroyed.Add((GameObject)obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene) Engine.objects.Add(this);
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        /// <summary>
        /// Unlike Unity, which calls OnEnable and OnDisable on the object's scripts, this stub only
        /// flips the flag.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
        public bool CompareTag(string tag) { return this.tag == tag; }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Add(component);
            return component;
        }

        internal void Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        /// <summary>Calls the named method, private or public, on every component of the object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Call(methodName, new[] { value }, false) && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        internal bool Call(string methodName, object[] args, bool rpc)
        {
            bool found = false;
            foreach (Component component in components.ToArray())
                found |= component.Call(methodName, args, rpc);
            return found;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } }
        /// <summary>Unity 4's Component.active: its object's active state.</summary>
        public bool active { get { return gameObject.activeSelf; } set { gameObject.SetActive(value); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        internal Component Copy() { return (Component)MemberwiseClone(); }

        /// <summary>Runs the method of that name, as Unity finds it by name; an RPC runs only a
        /// method marked [RPC].</summary>
        internal bool Call(string methodName, object[] args, bool rpc)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || rpc && !method.IsDefined(typeof(RPC), false)) return false;
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
            return true;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 forward { get; private set; }

        /// <summary>
        /// Unlike Unity, which rotates the transform, this stub only sets forward, and does nothing
        /// when the target is at the same position.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            float distance = Vector3.Distance(position, worldPosition);
            if (distance > 0)
                forward = new Vector3((worldPosition.x - position.x) / distance, (worldPosition.y - position.y) / distance, (worldPosition.z - position.z) / distance);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine up to its first yield now, the rest in later frames.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(routine);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
