// Stand-in for the engine's objects: GameObject, components, transforms and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        public string name;

        internal virtual bool IsDestroyed => false;

        // Marks the object; it goes at the end of the frame, children too.
        public static void Destroy(Object obj)
        {
            // Destroying a component takes its whole GameObject here, whereas Unity's Destroy on a
            // component removes only that component.
            if (!(obj is null)) Host.destroying.Add(obj is Component c ? c.gameObject : (GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : (GameObject)target;
            go.transform.Root.gameObject.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.objects.Where(g => !g.IsDestroyed && g.activeInHierarchy)
                .SelectMany(g => g is T t ? new[] { t } : g.components.OfType<T>()).ToArray();

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool deadA = a is null || a.IsDestroyed, deadB = b is null || b.IsDestroyed;
            return deadA || deadB ? deadA && deadB : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => id;
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed, kept;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        internal override bool IsDestroyed => destroyed;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here, while Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Host.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Calls the named method on every script of this object, as the engine's messages do.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
                Host.Call(script, methodName, value);
        }

        static IEnumerable<GameObject> Live => Host.objects.Where(g => !g.destroyed && g.activeInHierarchy);
        public static GameObject Find(string name) => Live.FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Live.FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Live.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal override bool IsDestroyed => gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs to the first yield now, then on later frames as each WaitForSeconds runs out.
        public void StartCoroutine(IEnumerator routine)
        {
            var entry = new Host.Routine { owner = this, steps = routine };
            if (Host.Step(entry)) Host.routines.Add(entry);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored in this stub, while Unity adds the required component when the
        /// script is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }
        internal Transform Root => parent is null ? this : parent.Root;

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : parent.rotation.Inverse * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : parent.rotation.Inverse * value;
        }
        public Vector3 forward => rotation * Vector3.forward;

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        public void Translate(Vector3 translation) => position = position + rotation * translation;
    }
}
