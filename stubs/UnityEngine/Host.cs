// The host API of the engine stand-in: what Unity's player does around the game's code.
// Only the example (the start) and the tests use it: register scene builders, load a scene,
// step frames, hand in keys and touches, pause the application, mark prefabs, reset; and tell
// what UI is on screen, as a player sees and touches it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<int, (string name, Action build)> _scenes = new Dictionary<int, (string, Action)>();
        static int _pendingScene = -1;

        // Raised once a frame after every Update and before the coroutines and LateUpdate.
        public static event Action onFrame;
        // Raised by Reset, for stand-ins that keep state of their own.
        public static event Action onReset;
        // Where Debug.Log lines go.
        public static Action<string> log = Console.WriteLine;
        // The file PlayerPrefs.Save writes; null keeps the prefs in memory only.
        public static string prefsPath;
        public const float defaultFrame = 1f / 30f;

        public static int activeScene { get; private set; } = -1;
        public static string activeSceneName => _scenes.TryGetValue(activeScene, out var s) ? s.name : "";

        // Forgets every object, scene, pref, tween and input: a fresh engine.
        public static void Reset()
        {
            Engine.Clear();
            _scenes.Clear();
            _pendingScene = -1;
            activeScene = -1;
            Time.Reset();
            Input.Clear();
            PlayerPrefs.DeleteAll();
            prefsPath = null;
            Resources.ClearCache();
            SceneManagement.SceneManager.Clear();
            onReset?.Invoke();
        }

        public static void RegisterScene(int buildIndex, string name, Action build) => _scenes[buildIndex] = (name, build);

        internal static bool HasScene(int buildIndex) => _scenes.ContainsKey(buildIndex);

        internal static void BuildScene(int buildIndex)
        {
            activeScene = buildIndex;
            _scenes[buildIndex].build();
        }

        // Loads a scene now (the start loads scene 0 so).
        public static void LoadScene(int buildIndex)
        {
            _pendingScene = -1;
            Engine.LoadScene(buildIndex);
            SceneManagement.SceneManager.RaiseLoaded(buildIndex);
        }

        internal static void RequestScene(int buildIndex)
        {
            if (!HasScene(buildIndex))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded: it is not registered");
                return;
            }
            _pendingScene = buildIndex;
        }

        // A prefab: an object the scene builder makes outside the scene; it gets no messages.
        public static GameObject MakePrefab(GameObject go)
        {
            Engine.MarkPrefab(go);
            return go;
        }

        // Runs one frame of the given length (seconds of real time).
        public static void Step(float seconds = defaultFrame)
        {
            Time.BeginFrame(seconds);
            Input.BeginFrame();
            Engine.RunStarts();
            Physics2D.Simulate(Time.deltaTime);
            Engine.RunMessage("Update");
            onFrame?.Invoke();
            Engine.RunCoroutines();
            SceneManagement.SceneManager.UpdateAsync();
            Engine.RunMessage("LateUpdate");
            Input.EndFrame();
            Engine.RunPendingDestroys();
            if (_pendingScene >= 0)
                LoadScene(_pendingScene);
        }

        // Runs frames for the given seconds of real time.
        public static void Run(float seconds, float frame = defaultFrame)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frame)
                Step(frame);
        }

        public static void PressKey(KeyCode key) => Input.Press(key);
        public static void Tap(Vector2 screenPosition) => Input.Touch(screenPosition);

        public static void SetApplicationPause(bool paused) => Engine.Broadcast("OnApplicationPause", paused);

        // Whether a UI object is on screen: active, its centre inside the screen (its place from its canvas's
        // centre, as the builders and the game set it), not faded out by a CanvasGroup, and not covered by UI
        // that blocks touches drawn above it (a later canvas or a later object in sibling order).
        public static bool IsOnScreen(GameObject go)
        {
            var t = go.transform;
            Vector2 p = t.position - t.root.position;
            if (!(t is RectTransform) || !go.activeInHierarchy || Mathf.Abs(p.x) > Screen.width / 2f || Mathf.Abs(p.y) > Screen.height / 2f
                || CanvasGroups(t).Any(g => g.alpha <= 0f))
                return false;
            var drawn = DrawOrder();
            return !drawn.Skip(drawn.IndexOf(t) + 1).Any(b => !b.IsChildOf(t) && Blocks(b, p));
        }

        // Whether UI that blocks touches covers a screen point (pixels from the bottom left).
        public static bool IsOverUI(Vector2 screenPosition)
        {
            var p = screenPosition - new Vector2(Screen.width / 2f, Screen.height / 2f);
            return DrawOrder().Any(b => Blocks(b, p));
        }

        static IEnumerable<CanvasGroup> CanvasGroups(Transform t)
        {
            for (; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                    yield return g;
        }

        // Canvases by their sorting order, then each hierarchy in sibling order: what is drawn later is above.
        static List<Transform> DrawOrder()
        {
            var drawn = new List<Transform>();
            void Add(Transform t)
            {
                drawn.Add(t);
                foreach (Transform child in t)
                    Add(child);
            }
            foreach (var root in Objects.Where(o => o.transform.parent == null && o.transform is RectTransform).OrderBy(o => o.GetComponent<Canvas>()?.sortingOrder ?? 0))
                Add(root.transform);
            return drawn;
        }

        // As Unity's raycast: an active Graphic that is a raycast target, where no CanvasGroup above lets
        // touches through, blocks them over its rect (a rect without size blocks nothing).
        static bool Blocks(Transform b, Vector2 p)
        {
            var rt = b as RectTransform;
            if (rt == null || !b.gameObject.activeInHierarchy || !b.GetComponents<Graphic>().Any(g => g.enabled && g.raycastTarget)
                || CanvasGroups(b).Any(g => !g.blocksRaycasts))
                return false;
            Vector2 c = b.position - b.root.position;
            return Mathf.Abs(p.x - c.x) * 2f < rt.sizeDelta.x * b.lossyScale.x && Mathf.Abs(p.y - c.y) * 2f < rt.sizeDelta.y * b.lossyScale.y;
        }

        // The live objects of the scene and those kept across scenes (not prefabs).
        public static IEnumerable<GameObject> Objects => Engine.objects.Where(o => !o.destroyed && !Engine.IsPrefab(o)).ToArray();
    }
}
