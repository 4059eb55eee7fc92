// Stand-in for the Unity engine, which can't be had here: scene objects, components and their
// lifecycle, written from what the game's scripts call. It is not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// A deep copy of original, its children and their components; references inside the copied
        /// hierarchy point at the copies. An inactive original gives an inactive copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            foreach (Object part in map.Values)
            {
                if (part is MonoBehaviour behaviour) behaviour.Remap(map);
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(parent != null && source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component part in source.components.ToArray())
            {
                if (part is Transform) continue;
                Component partCopy = part.Copy();
                map[part] = partCopy;
                copy.Attach(partCopy);
            }
            foreach (Transform child in source.transform.children.ToArray()) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>On an active object the component wakes at once; else at the object's first activation.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.Register(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Wake();
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return default;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (activeInHierarchy != was) Propagate(value);
        }

        void Propagate(bool on)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    if (on) behaviour.Wake();
                    else behaviour.Sleep();
                }
                if (component is Collider2D collider && !on) Engine.EndContacts(collider);
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.active) child.gameObject.Propagate(on);
            }
        }

        /// <summary>Calls the method of that name, public or private, on each script of an active object.</summary>
        public void SendMessage(string methodName) => Message(methodName);
        public void SendMessage(string methodName, object value) => Message(methodName, value);

        void Message(string methodName, params object[] args)
        {
            if (!activeInHierarchy) return;
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour) Engine.Call(behaviour, methodName, args);
            }
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// An undefined tag gives null or an empty array in this stub; Unity throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    /// <summary>
    /// position is in the world, localPosition relative to the parent. The stand-in moves children
    /// with their parent's position only: a parent's rotation and scale don't carry over.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// Only the z angle turns up in this stub; Unity turns the up axis by the whole rotation.
        /// </summary>
        public Vector3 up
        {
            get
            {
                float angle = rotation.eulerAngles.z * Mathf.Deg2Rad;
                return new Vector3(-MathF.Sin(angle), MathF.Cos(angle), 0);
            }
        }

        public Transform GetChild(int index) => children[index];

        public void Translate(Vector3 translation, Space relativeTo) => position += translation;
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, live, started;

        internal void Wake()
        {
            if (live) return;
            live = true;
            if (!awake)
            {
                awake = true;
                Engine.Call(this, "Awake");
            }
            Engine.Call(this, "OnEnable");
        }

        internal void Sleep()
        {
            if (!live) return;
            live = false;
            Engine.Call(this, "OnDisable");
            StopAllCoroutines();
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(c => c.owner == this && c.root == routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);

        /// <summary>Calls the method after that much scaled time, even if the object is inactive by then.</summary>
        public void Invoke(string methodName, float time) => Engine.Schedule(this, time, () => Engine.Call(this, methodName));
        public void CancelInvoke() => Engine.Cancel(this);

        /// <summary>A copy gets the serialized fields (public or [SerializeField]); the rest start anew.</summary>
        internal override Component Copy()
        {
            var copy = (MonoBehaviour)Activator.CreateInstance(GetType(), true);
            foreach (FieldInfo field in Serialized()) field.SetValue(copy, field.GetValue(this));
            return copy;
        }

        /// <summary>
        /// Only arrays of engine objects get their own copy. A List, or an array of plain values,
        /// stays shared with the original in this stub; Unity gives each copy its own.
        /// </summary>
        internal void Remap(Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Serialized())
            {
                object value = field.GetValue(this);
                if (value is Object reference && map.TryGetValue(reference, out Object copy))
                {
                    field.SetValue(this, copy);
                }
                else if (value is Object[] array)
                {
                    var copies = (Object[])array.Clone();
                    for (int i = 0; i < copies.Length; i++)
                    {
                        if (copies[i] != null && map.TryGetValue(copies[i], out Object element)) copies[i] = element;
                    }
                    field.SetValue(this, copies);
                }
            }
        }

        IEnumerable<FieldInfo> Serialized()
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(flags))
                {
                    // [NonSerialized] public fields are copied here too; Unity does not copy them.
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField))) yield return field;
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int frame;
        internal float wake;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            this.root = root;
            stack.Push(root);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
