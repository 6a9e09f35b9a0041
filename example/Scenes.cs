// The game's scenes, built in code as the scene files would hold them: objects, components,
// inspector values and inspector-wired button calls. A builder sets data; it never does the
// game's work.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        public static void RegisterAll()
        {
            Host.RegisterScene(0, "MainMenu", MainMenu);
            Host.RegisterScene(1, "LoadingScene", Loading);
            Host.RegisterScene(2, "LoadingStory", Story);
        }
    }
}
