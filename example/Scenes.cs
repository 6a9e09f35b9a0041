// The game's scenes, built in code as the scene files would hold them: objects, components,
// inspector values and inspector-wired button calls. A builder sets data; it never does the
// game's work.
using GameScripts;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        public static void RegisterAll()
        {
            Host.RegisterScene(3, "Zone1", Zone1);
            Host.RegisterScene(4, "Zone2", Zone2);
            Host.RegisterScene(5, "Zone3", Zone3);
            Host.RegisterScene(6, "Zone4", Zone4);
            Host.RegisterScene(8, "TutorialZone", TutorialZone);
            Host.RegisterScene(7, "EndGame", EndGame);
            Host.RegisterScene(0, "MainMenu", MainMenu);
            Host.RegisterScene(1, "LoadingScene", Loading);
            Host.RegisterScene(2, "LoadingStory", Story);
            // The project's layer collision matrix (Project Settings > Physics 2D): a portal meets only the
            // player's body, not his attack, magnet or skills (Default layer), the ground or the enemies.
            for (int layer = 0; layer < 32; layer++)
                Physics2D.IgnoreLayerCollision((int)GameConstant.Layer.Portal, layer, layer != (int)GameConstant.Layer.Player);
        }
    }
}
