// Scene 7 (EndGame): where the last zone's portal leads. The overlay fades out, the credits roll
// up and the exit button leads back to the main menu.
using GameScripts;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        public static void EndGame()
        {
            MainCamera();
            var canvas = UIObject("Canvas", null).transform;
            var credit = UIObject("Credit", canvas).GetComponent<RectTransform>();
            Text("txtTheEnd", credit, "THE END");
            Text("txtThanks", credit, "Thank you for playing!");
            var end = canvas.gameObject.AddComponent<EndGame>();
            end.rtfCredit = credit;
            end.imgOverlay = Image("Overlay", canvas);
            end.btExit = Button("btExit", canvas);
        }
    }
}
