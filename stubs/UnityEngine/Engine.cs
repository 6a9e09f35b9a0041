// Stand-in for the Unity player loop: component messages by name (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy ...), coroutines, deferred Destroy and scene
// loading through the builders the host registers. Internal; the host drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Behaviour> _pendingAwake = new List<Behaviour>();
        static readonly List<(Object obj, float at)> _pendingDestroy = new List<(Object, float)>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;

        internal static void Clear()
        {
            building = false;
            foreach (var go in objects.Where(o => o.transform.parent == null).ToArray())
                DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            _pendingAwake.Clear();
            _pendingDestroy.Clear();
            _coroutines.Clear();
            building = false;
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static bool IsPrefab(GameObject go) => go.transform.root.gameObject.isPrefab;

        #region Messages
        static MethodInfo Find(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var m))
                return m;
            for (var t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && !x.IsGenericMethod);
            _methods[(type, name)] = m;
            return m;
        }

        // Calls the named message on a component, as the engine does, passing only the arguments it takes.
        internal static object Call(Component c, string name, params object[] args)
        {
            var m = Find(c.GetType(), name);
            if (m == null)
                return null;
            var ps = m.GetParameters();
            object[] pass = ps.Length == 0 ? Array.Empty<object>() : args.Take(ps.Length).ToArray();
            object result;
            try
            {
                result = m.Invoke(c, pass);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            if (result is IEnumerator routine && c is MonoBehaviour mb && name != "StartCoroutine")
            {
                StartCoroutine(mb, routine);
                return null;
            }
            return result;
        }

        static void Awake(Behaviour b)
        {
            if (b.awoken)
                return;
            b.awoken = true;
            Call(b, "Awake");
        }

        static void Enable(Behaviour b)
        {
            if (b.onEnableCalled || !b.enabled || b.destroyed)
                return;
            b.onEnableCalled = true;
            Call(b, "OnEnable");
        }

        static void Disable(Behaviour b)
        {
            if (!b.onEnableCalled)
                return;
            b.onEnableCalled = false;
            Call(b, "OnDisable");
        }

        static IEnumerable<Behaviour> BehavioursIn(GameObject go, bool onlyActive)
        {
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b && !b.destroyed)
                    yield return b;
            foreach (var child in go.transform.children.ToArray())
                if (!onlyActive || child.gameObject.activeSelf)
                    foreach (var b in BehavioursIn(child.gameObject, onlyActive))
                        yield return b;
        }

        static void Activate(GameObject go)
        {
            foreach (var b in BehavioursIn(go, true).ToArray())
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy)
                    continue;
                Awake(b);
                if (b.gameObject.activeInHierarchy)
                    Enable(b);
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            if (!(c is Behaviour b))
                return;
            behaviours.Add(b);
            if (IsPrefab(c.gameObject))
                return;
            if (building)
            {
                _pendingAwake.Add(b);
                return;
            }
            if (c.gameObject.activeInHierarchy)
            {
                Awake(b);
                if (c.gameObject.activeInHierarchy)
                    Enable(b);
            }
        }

        internal static void OnActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive || building || IsPrefab(go))
                return;
            if (now)
                Activate(go);
            else
                foreach (var b in BehavioursIn(go, true).ToArray())
                    Disable(b);
        }

        internal static void OnBehaviourEnabledChanged(Behaviour b)
        {
            if (b._gameObject == null || building || IsPrefab(b.gameObject) || !b.gameObject.activeInHierarchy)
                return;
            if (b.enabled)
            {
                Awake(b);
                Enable(b);
            }
            else
                Disable(b);
        }

        // After a scene builder has set every field: Awake and OnEnable of what it made.
        internal static void FlushPendingAwake()
        {
            building = false;
            var pending = _pendingAwake.ToArray();
            _pendingAwake.Clear();
            foreach (var b in pending)
            {
                if (b.destroyed || IsPrefab(b.gameObject) || !b.gameObject.activeInHierarchy)
                    continue;
                Awake(b);
                if (b.gameObject.activeInHierarchy)
                    Enable(b);
            }
        }

        internal static void MarkPrefab(GameObject go)
        {
            go.isPrefab = true;
            _pendingAwake.RemoveAll(b => b.transform.IsChildOf(go.transform));
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.awoken && b.isActiveAndEnabled)
                    Call(b, message, args);
        }
        #endregion

        #region Frame
        internal static void RunStarts()
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.started || b.destroyed || !b.awoken || !b.isActiveAndEnabled)
                    continue;
                b.started = true;
                Call(b, "Start");
            }
        }

        internal static void RunMessage(string name)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.isActiveAndEnabled)
                    Call(b, name);
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.waitingFor = null;
            co.waitUntil = -1f;
            co.frame = Time.frameCount;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.finished = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case null:
                        return;
                    case WaitForSeconds w:
                        co.waitUntil = Time.time + w.seconds;
                        return;
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    default:
                        co.waitingFor = top.Current;
                        return;
                }
            }
            co.finished = true;
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitUntil >= 0f)
                return Time.time >= co.waitUntil - 1e-5f;
            switch (co.waitingFor)
            {
                case Coroutine other:
                    return other.finished;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return co.frame < Time.frameCount;
            }
        }

        internal static void RunCoroutines()
        {
            foreach (var co in _coroutines.ToArray())
            {
                if (co.finished)
                    continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.finished = true;
                    continue;
                }
                if (Ready(co))
                    Advance(co);
            }
            _coroutines.RemoveAll(c => c.finished);
        }
        #endregion

        #region Instantiate and Destroy
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                copy.name = so.name + "(Clone)";
                foreach (var f in Serialization.SerializedFields(so.GetType()))
                    f.SetValue(copy, Serialization.Copy(f.GetValue(so)));
                return copy;
            }
            if (!(original is GameObject) && !(original is Component))
                return original;
            var root = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var made = new List<Component>();
            var newRoot = CloneTree(root, map, made);
            newRoot.name = root.name + "(Clone)";
            Func<object, object> remap = o => o != null && map.TryGetValue(o, out var m) ? m : o;
            foreach (var c in made)
                c.Remap(remap);
            if (parent != null)
                parent.AttachChildRaw(newRoot.transform);
            if (position.HasValue)
                newRoot.transform.position = position.Value;
            if (rotation.HasValue)
                newRoot.transform.rotation = rotation.Value;
            foreach (var c in made)
                if (c is Behaviour b)
                    behaviours.Add(b);
            if (building)
                _pendingAwake.AddRange(made.OfType<Behaviour>());
            else if (newRoot.activeInHierarchy && !IsPrefab(newRoot))
                Activate(newRoot);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<Component> made)
        {
            var go = new GameObject(source.name, true) { tag = source.tag, layer = source.layer };
            go.SetActiveSilently(source.activeSelf);
            objects.Add(go);
            map[source] = go;
            foreach (var c in source.components)
            {
                if (c.destroyed)
                    continue;
                var copy = c.CloneInto(go);
                go.components.Add(copy);
                map[c] = copy;
                made.Add(copy);
            }
            foreach (var child in source.transform.children)
                go.transform.AttachChildRaw(CloneTree(child.gameObject, map, made).transform);
            return go;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null)
                return;
            _pendingDestroy.Add((obj, Time.time + delay));
        }

        internal static void RunPendingDestroys()
        {
            var due = _pendingDestroy.Where(p => p.at <= Time.time + 1e-5f).ToArray();
            _pendingDestroy.RemoveAll(p => p.at <= Time.time + 1e-5f);
            foreach (var p in due)
                DestroyNow(p.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (var b in BehavioursIn(go, false).ToArray())
                    Disable(b);
                foreach (var b in BehavioursIn(go, false).ToArray())
                    if (b.awoken)
                        Call(b, "OnDestroy");
                go.transform.parent?.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b.awoken)
                        Call(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
                obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components)
            {
                c.destroyed = true;
                if (c is Behaviour b)
                    behaviours.Remove(b);
            }
            foreach (var child in go.transform.children.ToArray())
                MarkDestroyed(child.gameObject);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target is GameObject g ? g : (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || IsPrefab(go))
                    continue;
                if (type == typeof(GameObject))
                    yield return go;
                else
                    foreach (var c in go.components)
                        if (!c.destroyed && type.IsInstanceOfType(c))
                            yield return c;
            }
        }

        // Unloads the scene's objects (all but DontDestroyOnLoad ones) and builds the next.
        internal static void LoadScene(int buildIndex)
        {
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.dontDestroyOnLoad && !o.isPrefab).ToArray())
                DestroyNow(go);
            _pendingDestroy.Clear();
            building = true;
            try
            {
                Host.BuildScene(buildIndex);
            }
            finally
            {
                FlushPendingAwake();
            }
        }
        #endregion
    }
}
