// Scene 0, the main menu, as its scene file holds it.
using GameScripts;
using UnityEngine;
using UnityEngine.Audio;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        public static void MainMenu()
        {
            MainCamera();
            Make<GameManager>("GameManager");
            var audio = Make<AudioController>("AudioController");
            audio.audioMixer = new AudioMixer();
            audio.GetComponent<SoundPlay>().listAudio = new[] { Resources.Load<AudioClip>("Sounds/click") };
            Make<InappController>("InappController").shopConfig = Resources.Load<ShopConfig>("ShopConfig");
            Make<PushNotifyManager>("PushNotifyManager");

            var canvas = UIObject("Canvas", null).transform;
            var ui = canvas.gameObject.AddComponent<MainMenuUIController>();
            ui.move_RectTransform = UIObject("Move", canvas).GetComponent<RectTransform>();
            ui.rtf_PanelAutoCenter = UIObject("PanelAutoCenter", canvas).GetComponent<RectTransform>();
            ui.pnlMainMenu = UIObject("PanelMainMenu", ui.move_RectTransform).AddComponent<PanelMainMenu>();
            ui.pnlTopMenu = UIObject("PanelTopMenu", ui.move_RectTransform).AddComponent<PanelTopMenu>();
            ui.pnlShop = UIObject("PanelShop", ui.move_RectTransform, false).AddComponent<PanelShop>();
            ui.pnlUpgrade = UIObject("PanelUpgrade", ui.move_RectTransform, false).AddComponent<PanelUpgrade>();
            ui.pnlTutorial = UIObject("PanelOverlayTutorial", canvas, false).AddComponent<PanelOverlayTutorial>();
        }
    }
}
