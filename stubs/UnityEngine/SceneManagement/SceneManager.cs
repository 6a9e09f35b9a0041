// Stand-in for UnityEngine.SceneManagement: scenes are the builders the host registers by build
// index; LoadScene loads at the end of the frame, LoadSceneAsync reports progress and waits for
// allowSceneActivation.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
    }

    public static class SceneManager
    {
        static readonly List<(AsyncOperation op, int index)> _loading = new List<(AsyncOperation, int)>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene();

        public static void LoadScene(int sceneBuildIndex) => Host.RequestScene(sceneBuildIndex);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            _loading.Add((op, sceneBuildIndex));
            return op;
        }

        // Each frame a loading scene gets further; at 0.9 it waits for allowSceneActivation.
        internal static void UpdateAsync()
        {
            foreach (var (op, index) in _loading.ToArray())
            {
                op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    _loading.Remove((op, index));
                    Host.RequestScene(index);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        internal static void RaiseLoaded(int index) => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);

        internal static void Clear()
        {
            _loading.Clear();
            sceneLoaded = null;
        }
    }
}
