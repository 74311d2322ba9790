// Stand-in for the Unity engine, not the engine: objects, components and the scene, with only the
// members the game's scripts call and what the host's part needs to build a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // False for null and for destroyed objects, as in Unity.
        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;

        internal Object Clone() => (Object)MemberwiseClone();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name, unlike Unity, which appends "(Clone)".
            GameObject copy = original.Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy)
                copy.Broadcast(true);
            return copy;
        }

        /// <summary>
        /// Removes at once and ignores anything but a GameObject, unlike Unity, which also destroys
        /// components and does so at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
                go.Remove();
        }

        // The array is of the very type asked for, so it can be cast to that type's array.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in GameObject.Active())
            {
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                found.AddRange(go.components.FindAll(type.IsInstanceOfType));
            }
            Object[] array = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(array);
            return array;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        /// <summary>
        /// Any string is taken as a tag here, while Unity throws for a tag not defined in the
        /// project, both when setting it and in FindGameObjectsWithTag.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            scene.Add(this);
        }

        // A prefab is an asset, not a scene object: nothing finds it and its scripts get no
        // messages, but Instantiate puts copies of it in the scene.
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        public bool activeInHierarchy => activeSelf && !destroyed && !prefab
            && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal static IEnumerable<GameObject> Active() => scene.FindAll(go => go.activeInHierarchy);

        /// <summary>
        /// Matches the whole name only, unlike Unity, which also takes a slash-separated path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => scene.Find(go => go.name == name && go.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            scene.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            // Unity's serializer leaves no public array or List field null.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.GetValue(c) != null)
                    continue;
                if (field.FieldType.IsArray)
                    field.SetValue(c, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    field.SetValue(c, Activator.CreateInstance(field.FieldType));
            }
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour behaviour)
                behaviour.Enable(true);
            return c;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
                Broadcast(!was);
        }

        // Sends OnEnable or OnDisable (Awake first, once) down the hierarchy as its active state flips.
        internal void Broadcast(bool enable)
        {
            foreach (Component c in components.ToArray())
                (c as MonoBehaviour)?.Enable(enable);
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    child.gameObject.Broadcast(enable);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component c in components)
            {
                if (c is Transform)
                    continue;
                // MemberwiseClone leaves the clone sharing lists and references with the original,
                // unlike Unity's Instantiate, which copies serialized fields and points references
                // within the copied hierarchy at the copies.
                Component clone = (Component)c.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                    behaviour.awoken = behaviour.queued = behaviour.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal void Remove(bool root = true)
        {
            if (root && activeInHierarchy)
                Broadcast(false);
            destroyed = true;
            scene.Remove(this);
            foreach (Transform child in transform.children)
                child.gameObject.Remove(false);
            if (root)
                transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, queued, started;

        internal void Enable(bool enable)
        {
            if (enable && !awoken)
            {
                awoken = true;
                Simulation.Send(this, "Awake");
            }
            Simulation.Send(this, enable ? "OnEnable" : "OnDisable");
            if (enable && !queued)
            {
                queued = true;
                Simulation.starting.Add(this);
            }
        }

        // Runs to the first yield at once; the rest runs on the clock.
        public void StartCoroutine(IEnumerator routine) => Simulation.Resume(new Simulation.Routine { owner = this, body = routine });

        public void Invoke(string methodName, float time)
        {
            if (Simulation.Find(GetType(), methodName) == null)
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            else
                StartCoroutine(InvokeLater(methodName, time));
        }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Simulation.Send(this, methodName);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Transform root => parent == null ? this : parent.root;

        // Keeps the world position and rotation, as Unity's parent setter does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        // The axis is in the object's own space (Space.Self).
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
    }
}
