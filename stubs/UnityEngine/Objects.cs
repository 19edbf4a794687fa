// Stand-in for the engine's object model (UnityEngine): objects, components, behaviours,
// transforms and the cloning that Instantiate does. Not the engine: no rendering, no editor; the
// player loop that sends the messages is in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything in a scene. Compares equal to null once destroyed, as the engine's
    /// objects do.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            var aNull = a is null || a.destroyed;
            var bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Clones the whole hierarchy of a game object (or of a component's object) and returns the
        /// clone of the original.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = Cloner.Clone(root);
            var clone = (GameObject)map[root];
            Player.Activated(clone, new List<GameObject>());
            return (T)map[original];
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }
    }

    /// <summary>
    /// A scene object: a named, layered holder of components with a transform.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private string _name;
        private bool _activeSelf = true;

        public int layer;

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        /// <summary>
        /// Adds the listed components; a RectTransform in the list replaces the Transform, as on
        /// UI objects.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            _name = name;
            var rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Player.Register(this);
            foreach (var type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public override string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return !destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            var before = Player.ActiveSubtree(this);
            _activeSelf = value;
            Player.Activated(this, before);
        }

        internal void SetActiveQuietly(bool value)
        {
            _activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour && activeInHierarchy)
            {
                Player.Wake(this);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// The first active object of the current scene with that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // Compares the whole name only. Unity also reads a name containing '/' as a path down
            // the hierarchy.
            foreach (var go in Player.Objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Base of everything attached to a game object.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// A component that can be switched off.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// Base of the game's scripts. The player loop sends them their messages by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Calls the named method on this behaviour after that many seconds of game time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Player.Schedule(time, false, this, () => Messages.Send(this, methodName));
        }
    }

    /// <summary>
    /// Position, rotation and scale, composed through the parent chain (scale is local only).
    /// </summary>
    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 position
        {
            // A parent's scale is left out here, so a scaled parent places children differently
            // than in Unity, where it also scales the child's local position.
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        /// <summary>
        /// Re-parents, keeping the world position and rotation.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            if (_parent != null)
            {
                _parent.children.Remove(this);
            }
            _parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            position = worldPosition;
            rotation = worldRotation;
        }
    }

    /// <summary>
    /// The transform of a UI object.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    /// <summary>
    /// Copies a hierarchy as Object.Instantiate does: objects, transforms and components anew,
    /// a behaviour's public fields and a stand-in component's whole state, with references into
    /// the copied hierarchy pointing at the copies.
    /// </summary>
    internal static class Cloner
    {
        internal static Dictionary<Object, Object> Clone(GameObject root)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            var copy = CopyObject(root, null, map, pairs);
            copy.name = root.name + "(Clone)";
            foreach (var pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            return map;
        }

        private static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.SetActiveQuietly(source.activeSelf);
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.SetParent(parent);
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, copy.transform));
            foreach (var component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                var made = component is MonoBehaviour ? (Component)Activator.CreateInstance(component.GetType()) : (Component)component.ShallowCopy();
                made.gameObject = copy;
                copy.components.Add(made);
                map[component] = made;
                pairs.Add(new KeyValuePair<Component, Component>(component, made));
            }
            foreach (var child in source.transform.children.ToArray())
            {
                CopyObject(child.gameObject, copy.transform, map, pairs);
            }
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform)
            {
                if (from is RectTransform rect)
                {
                    ((RectTransform)to).anchoredPosition = rect.anchoredPosition;
                    ((RectTransform)to).sizeDelta = rect.sizeDelta;
                }
                return;
            }
            var behaviour = from is MonoBehaviour;
            // For a behaviour, only public fields are copied, [NonSerialized] ones included. Unity
            // clones through serialization, so it also copies private [SerializeField] fields and
            // skips [NonSerialized] ones.
            var flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | (behaviour ? 0 : BindingFlags.NonPublic);
            for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(flags))
                {
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
            if (behaviour)
            {
                ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is null || value is string || value is Delegate)
            {
                return value;
            }
            if (value is Object reference)
            {
                Object mapped;
                return map.TryGetValue(reference, out mapped) ? mapped : reference;
            }
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // Dictionary entries are copied here. Unity does not serialize dictionaries, so there
            // a clone keeps whatever its own field initializer or constructor gave.
            if (value is IDictionary dictionary)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy.Add(entry.Key, CopyValue(entry.Value, map));
                }
                return copy;
            }
            if (type.IsClass && type.Assembly == typeof(Cloner).Assembly && type.IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = Activator.CreateInstance(type, true);
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        field.SetValue(copy, CopyValue(field.GetValue(value), map));
                    }
                }
                return copy;
            }
            return value;
        }
    }

    /// <summary>
    /// Finds and calls a message by name as the engine does: the most derived declaration, private
    /// ones included, with the argument when it takes one.
    /// </summary>
    internal static class Messages
    {
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo found;
            var key = new KeyValuePair<Type, string>(type, name);
            if (Cache.TryGetValue(key, out found))
            {
                return found;
            }
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var method in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (method.Name == name && method.GetParameters().Length <= 1)
                    {
                        found = method;
                        break;
                    }
                }
            }
            Cache[key] = found;
            return found;
        }

        internal static bool Send(MonoBehaviour behaviour, string name, object argument = null)
        {
            var method = Find(behaviour.GetType(), name);
            if (method == null || behaviour.destroyed)
            {
                return false;
            }
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 1 ? new[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                Player.Errors++;
                Console.Error.WriteLine("Exception in " + behaviour.GetType().Name + "." + name + ": " + e.InnerException);
            }
            return true;
        }

        /// <summary>
        /// Sends to every behaviour of an active object, as SendMessage does.
        /// </summary>
        internal static void SendAll(GameObject go, string name, object argument = null)
        {
            foreach (var component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && go.activeInHierarchy)
                {
                    Send(behaviour, name, argument);
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspectorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute
    {
    }
}
