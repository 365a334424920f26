// Stand-in for the game engine's (Unity's) object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. No engine is here; this holds only what src/, the example and the
// tests call, and Engine.cs runs the scripts as the engine's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null and is false as a bool, as in the engine.
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        static bool IsNull(Object o) => o is null || o.destroyed;

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Copy(original, null, t => { t.position = position; t.rotation = rotation; });

        // Copies the original's whole GameObject. Fields that pointed inside the original's
        // hierarchy are pointed at the copy's own objects, then the copy is woken.
        static T Copy<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            GameObject root = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = root.CopyTree(parent, map);
            place?.Invoke(copy.transform);
            Object Mapped(Object o) => o is not null && map.TryGetValue(o, out Object m) ? m : o;
            foreach (Component c in map.Values.OfType<Component>())
                for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(c);
                        if (value is Object o)
                            field.SetValue(c, Mapped(o));
                        else if (value is Object[] array)
                        {
                            var remapped = (Object[])array.Clone();
                            for (int i = 0; i < remapped.Length; i++)
                                remapped[i] = Mapped(remapped[i]);
                            field.SetValue(c, remapped);
                        }
                    }
            Engine.WakeAll();
            return (T)map[original];
        }

        /// <summary>
        /// Destruction happens at once here. Unity delays the actual destruction until after the
        /// current Update loop, so later code in the same frame still sees the object there.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                    Destroy(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                foreach (Component c in go.components)
                    c.destroyed = true;
                Engine.objects.Remove(go);
            }
            else if (obj is Component component)
                component.gameObject.components.Remove(component);
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = (target as GameObject)?.transform ?? (target as Component).transform;
            while (t.parent != null)
                t = t.parent;
            t.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keep;

        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        /// <summary>
        /// With no name given, the object is called GameObject in this stub; Unity names it New
        /// Game Object.
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.WakeAll();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
                if (!components.Any(required.type.IsInstanceOfType))
                    AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.WakeAll();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that is not defined just matches nothing and gives null here, while Unity throws
        /// for it.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        // Calls the named method on each script of an active object: with the value, or with no
        // argument when the method takes none.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
                return;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(script, methodName, value);
        }

        internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components.Where(c => c != transform))
            {
                var k = (Component)c.MemberwiseCopy();
                k.gameObject = copy;
                if (k is MonoBehaviour script)
                    script.awoken = script.started = false;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in transform.children.ToList())
                child.gameObject.CopyTree(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal object MemberwiseCopy() => MemberwiseClone();

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Inactive objects are searched as well here, unlike Unity, whose default search returns
        /// components on active objects only.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        // The object's own components first, then those of its active descendants, depth first.
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children)
                if (child.gameObject.activeSelf)
                    Collect(child, found);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so changing it calls no OnEnable or OnDisable, as setting
        /// the property does in Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time, 0f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Schedule(this, methodName, time, repeatRate);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        // Setting the parent keeps the world pose.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParent(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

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

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Transform GetChild(int index) => children[index];

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
    }
}
