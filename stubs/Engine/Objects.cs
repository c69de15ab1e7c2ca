// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform. Objects live in Engine's one scene; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// As in the engine, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>
        /// Equals compares references only, so a destroyed object is not equal to null through
        /// Equals in this stub. Unity's Equals treats it as equal to null, just like the ==
        /// operator above.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>
        /// Copies the GameObject's whole hierarchy under parent. References inside the copied
        /// hierarchy point at the copies; assets such as materials and meshes stay shared.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            // This stub can copy only a GameObject, and passing a component throws. Unity instead
            // copies the component's whole GameObject and returns the copied component.
            GameObject source = original as GameObject;
            if (source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<Object, Object>();
            var copied = new List<Component>();
            GameObject copy = GameObject.CloneTree(source, parent, map, copied);
            copy.name = source.name + "(Clone)";
            foreach (Component component in copied)
            {
                GameObject.CopyFields(component, (Component)map[component], map);
            }
            foreach (MonoBehaviour behaviour in copied.Select(component => map[component]).OfType<MonoBehaviour>())
            {
                Engine.Send(behaviour, "Awake");
            }
            return copy;
        }

        /// <summary>
        /// Keeps the root object, and all below it, through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // This stub keeps the root of any object it is given. Unity accepts only root objects
            // here and warns when the target has a parent.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool keep;
        bool active = true;

        public Transform transform { get; private set; }
        /// <summary>
        /// This stub accepts any string as a tag, while Unity throws when the tag is not defined in
        /// its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        /// <summary>
        /// Listing typeof(RectTransform) gives the object a RectTransform, as UI objects have.
        /// </summary>
        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            transform = componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.roots.Add(this);
            foreach (Type type in componentTypes.Where(type => type != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Deactivating stops the coroutines of every behaviour below this object.
        /// </summary>
        public void SetActive(bool value)
        {
            // Only the flag changes and coroutines stop, and no OnEnable or OnDisable is sent,
            // unlike Unity, which sends them when activity changes.
            active = value;
            if (!value)
            {
                Engine.coroutines.RemoveAll(routine => !routine.owner.gameObject.activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Awake runs at once, before AddComponent returns.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            if (component is MonoBehaviour)
            {
                Engine.Send(component, "Awake");
            }
            return component;
        }

        void Attach(Component component)
        {
            component.go = this;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Finds an active object of the scene by name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // The whole name is compared, so a path such as "Parent/Child" finds nothing in this
            // stub, while Unity's GameObject.Find follows such paths.
            return Engine.ActiveObjects().FirstOrDefault(go => go.name == name);
        }

        /// <summary>
        /// Calls the named method, private ones included, on every behaviour of this object. With
        /// an argument a one-parameter method is preferred, else a method without parameters.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!Engine.Message(this, methodName, value))
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> copied)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(component => !(component is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType());
                go.Attach(copy);
                map[component] = copy;
                copied.Add(component);
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map, copied);
            }
            return go;
        }

        /// <summary>
        /// Copies every field below Component, except the engine's own bookkeeping, which is
        /// marked NonSerialized.
        /// </summary>
        internal static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields without SerializeField and auto-property backing fields are
                    // copied here too. Unity's Instantiate copies only serialized fields and
                    // leaves the rest as the new component's initializers set them.
                    if (!field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        field.SetValue(copy, Remap(field.GetValue(source), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object reference = value as Object;
            if ((object)reference != null)
            {
                return map.TryGetValue(reference, out Object copy) ? copy : reference;
            }
            if (value is IDictionary)
            {
                return Activator.CreateInstance(value.GetType());
            }
            if (value is Array array)
            {
                Array arrayCopy = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return arrayCopy;
            }
            if (value is IList list)
            {
                IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    listCopy.Add(Remap(item, map));
                }
                return listCopy;
            }
            return value;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            go.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled only stores the flag in this stub, while Unity sends OnEnable or
        /// OnDisable when the value changes.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.coroutines.Remove(routine);
        }
    }

    /// <summary>
    /// A running coroutine: a stack of enumerators, the innermost on top, and what it waits for.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Places follow the view from above: world = parent's world position + localPosition.
    /// Rotation and scale are kept but don't move children.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                Engine.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        /// <summary>
        /// Finds a child by a path such as "Main/Screw_1", inactive children included.
        /// </summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(child => child.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            // Only the position is subtracted, so rotation and scale are ignored in this stub,
            // whereas Unity's InverseTransformPoint undoes them as well.
            return point - position;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
