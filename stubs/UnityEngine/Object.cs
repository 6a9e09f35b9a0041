// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour:
// component messages found by name, Instantiate copying a hierarchy with its references
// remapped, Destroy at the end of the frame, DontDestroyOnLoad, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId = 1;
        internal bool destroyed;
        readonly int _id = _nextId++;
        string _name = "";

        public virtual string name { get { return _name; } set { _name = value ?? ""; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => _id;
        public override string ToString() => name;

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, position, rotation);
        #endregion

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.DontDestroyOnLoad(target);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T)).Cast<T>().ToArray();
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public override string name { get { return _gameObject != null ? _gameObject.name : base.name; } set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public bool CompareTag(string tag) => _gameObject.CompareTag(tag);

        // Copies this component's state onto a fresh one for Instantiate.
        internal virtual Component CloneInto(GameObject target)
        {
            var copy = (Component)MemberwiseClone();
            copy._gameObject = target;
            return copy;
        }

        // Replaces references into the copied hierarchy after Instantiate.
        internal virtual void Remap(Func<object, object> map)
        {
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken;
        internal bool started;
        internal bool onEnableCalled;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                Engine.OnBehaviourEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => _enabled && _gameObject != null && _gameObject.activeInHierarchy;
        internal void SetEnabledSilently(bool value) { _enabled = value; }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal int frame;
        internal object waitingFor;
        internal bool finished;
        internal float waitUntil;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        internal override Component CloneInto(GameObject target)
        {
            // As Unity's serializer: a new instance (field initialisers run), then the serialized
            // fields copied over; non-serialized state starts fresh.
            var copy = (MonoBehaviour)Activator.CreateInstance(GetType(), true);
            copy._gameObject = target;
            copy.SetEnabledSilently(enabled);
            foreach (var field in Serialization.SerializedFields(GetType()))
                field.SetValue(copy, Serialization.Copy(field.GetValue(this)));
            return copy;
        }

        internal override void Remap(Func<object, object> map)
        {
            foreach (var field in Serialization.SerializedFields(GetType()))
                field.SetValue(this, Serialization.RemapValue(field.GetValue(this), map));
        }
    }

    // Which fields Unity would serialize, and copying them as Instantiate does.
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> _cache = new Dictionary<Type, FieldInfo[]>();

        public static FieldInfo[] SerializedFields(Type type)
        {
            if (_cache.TryGetValue(type, out var fields))
                return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
                        continue;
                    if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
                        list.Add(f);
                }
            }
            fields = list.ToArray();
            _cache[type] = fields;
            return fields;
        }

        static bool IsDataClass(Type t) => t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.IsSerializable;

        // Deep copy of serialized data; references to engine objects stay references.
        public static object Copy(object value)
        {
            if (value == null || value is Object || value is string || value.GetType().IsValueType || value is Delegate)
                return value;
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Copy(array.GetValue(i)), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                    copy.Add(Copy(item));
                return copy;
            }
            if (!IsDataClass(type))
                return value;
            var obj = Activator.CreateInstance(type, true);
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsLiteral)
                        f.SetValue(obj, Copy(f.GetValue(value)));
            return obj;
        }

        public static object RemapValue(object value, Func<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            if (value is Object)
                return map(value);
            if (value is IList list && (value is Array || value.GetType().IsGenericType))
            {
                for (int i = 0; i < list.Count; i++)
                    list[i] = RemapValue(list[i], map);
                return value;
            }
            var type = value.GetType();
            if (IsDataClass(type) || (type.IsValueType && type.IsSerializable && type.Namespace != "UnityEngine"))
            {
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsLiteral && !f.FieldType.IsPrimitive)
                            f.SetValue(value, RemapValue(f.GetValue(value), map));
            }
            return value;
        }
    }
}
