// Scene 1 (LoadingScene: loads the scene asked for) and scene 2 (LoadingStory: the story slides
// before a run, then the zone), as their scene files hold them.
using GameScripts;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        public static void Loading()
        {
            MainCamera();
            var canvas = UIObject("Canvas", null).transform;
            Text("txtLoading", canvas, "LOADING...");
            Make<LoadingScene>("LoadingScene");
        }

        public static void Story()
        {
            MainCamera();
            // The run's controller, kept across the zones: LoadingStory sets the zone it starts at.
            Run();
            var canvas = UIObject("Canvas", null).transform;
            var story = canvas.gameObject.AddComponent<LoadingStory>();
            story.story1 = Text("txtStory1", canvas, "Long ago, the stickmen lived in peace...").gameObject;
            story.story2 = Text("txtStory2", canvas, "Then the dark army came out of the portals.").gameObject;
            story.story3 = Text("txtStory3", canvas, "Now a hero must run through every zone to stop them!").gameObject;
            story.story2.SetActive(false);
            story.story3.SetActive(false);
            story.imgOverlay = Image("Overlay", canvas);
            story.btNext = Button("btNext", canvas);
            story.btSkip = Button("btSkip", canvas);
        }
    }
}
