// Stand-in for the Unity engine (not Unity's code): its objects, components and scene hierarchy,
// with only the members that the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object tests false and == null, as the engine's objects do.
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        private static bool IsNull(Object o) => o is null || o.destroyed;

        /// <summary>Gone at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Host.destroyQueue.Add(obj);
        }

        /// <summary>
        /// This stub keeps nothing across scene loads because its body is empty, while Unity keeps
        /// the target alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object FindObjectOfType(Type type) =>
            Host.ActiveObjects().SelectMany(go => go.components).FirstOrDefault(type.IsInstanceOfType);

        /// <summary>Clones a GameObject with its children and components into the scene root; its
        /// MonoBehaviours get Awake at once. Fields that point into the original point to the clone.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // The cast allows only GameObjects, so a component passed in throws
            // InvalidCastException, while Unity clones the component's whole GameObject and
            // returns the copied component.
            GameObject clone = CloneTree((GameObject)(Object)original, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Only public instance fields are copied or remapped, so private fields of the
                    // copies keep their defaults, while Unity also copies private fields marked
                    // SerializeField.
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                }
            }
            clone.name = original.name + "(Clone)";
            Host.roots.Add(clone);
            Host.Activate(clone);
            return (T)(Object)clone;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go.activeSelf = source.activeSelf;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component component in source.components)
            {
                var copy = (Component)Activator.CreateInstance(component.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object counterpart)) return counterpart;
            if (!(value is Array array)) return value;
            var copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>An active object in the scene, by name.</summary>
        public static GameObject Find(string name) => Host.ActiveObjects().FirstOrDefault(go => go.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Host.ActiveObjects().FirstOrDefault(go => go.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.ActiveObjects().Where(go => go.tag == tag).ToArray();

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && Host.InScene(this) && activeInHierarchy) Host.Wake(behaviour);
            return component;
        }

        public void SetActive(bool value)
        {
            // Switching an object off calls nothing here, while Unity sends OnDisable to its
            // enabled behaviours.
            if (activeSelf == value) return;
            activeSelf = value;
            if (value && Host.InScene(this) && activeInHierarchy) Host.Activate(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = new Vector3(1, 1, 1);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            // worldPositionStays is ignored and localScale stays as it was, while Unity, when it
            // is true, changes localScale to keep the world scale.
            if (parent != null) parent.children.Remove(this);
            else Host.roots.Remove(gameObject);
            parent = newParent;
            if (newParent != null) newParent.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it calls nothing, while Unity's enabled is a property
        /// that sends OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        /// <summary>Starts the coroutine method of that name, private ones too.</summary>
        public void StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Host.Call(this, methodName));
    }

    public class ScriptableObject : Object { }
}
