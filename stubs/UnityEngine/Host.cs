// The host API of the engine stand-in: what Unity's player does around the game's code.
// Only the example (the start) and the tests use it: register scene builders, load a scene,
// step frames, hand in keys and touches, pause the application, mark prefabs, reset.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<int, (string name, Action build)> _scenes = new Dictionary<int, (string, Action)>();
        static int _pendingScene = -1;

        /// <summary>Raised once a frame after every Update and before the coroutines and LateUpdate.</summary>
        public static event Action onFrame;
        /// <summary>Raised by Reset, for stand-ins that keep state of their own.</summary>
        public static event Action onReset;
        /// <summary>Where Debug.Log lines go.</summary>
        public static Action<string> log = Console.WriteLine;
        /// <summary>The file PlayerPrefs.Save writes; null keeps the prefs in memory only.</summary>
        public static string prefsPath;
        public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Enemy", "Player", "Obstacle", "Portal" };
        public const float defaultFrame = 1f / 30f;

        public static int activeScene { get; private set; } = -1;
        public static string activeSceneName => _scenes.TryGetValue(activeScene, out var s) ? s.name : "";

        /// <summary>Forgets every object, scene, pref, tween and input: a fresh engine.</summary>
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

        internal static int SceneIndex(string name) => _scenes.FirstOrDefault(s => s.Value.name == name).Key;

        internal static bool HasScene(int buildIndex) => _scenes.ContainsKey(buildIndex);

        internal static void BuildScene(int buildIndex)
        {
            activeScene = buildIndex;
            _scenes[buildIndex].build();
        }

        /// <summary>Loads a scene now (the start loads scene 0 so).</summary>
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

        /// <summary>A prefab: an object the scene builder makes outside the scene; it gets no messages.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            Engine.MarkPrefab(go);
            return go;
        }

        /// <summary>Runs one frame of the given length (seconds of real time).</summary>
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

        /// <summary>Runs frames for the given seconds of real time.</summary>
        public static void Run(float seconds, float frame = defaultFrame)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frame)
                Step(frame);
        }

        public static void PressKey(KeyCode key) => Input.Press(key);
        public static void Tap(Vector2 screenPosition) => Input.Touch(screenPosition);

        public static void SetApplicationPause(bool paused) => Engine.Broadcast("OnApplicationPause", paused);

        /// <summary>The live objects of the scene and those kept across scenes (not prefabs).</summary>
        public static IEnumerable<GameObject> Objects => Engine.objects.Where(o => !o.destroyed && !Engine.IsPrefab(o)).ToArray();
    }
}
