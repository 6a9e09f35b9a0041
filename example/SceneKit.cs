// Small helpers for the scene builders: what a scene file would hold, made in code.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class SceneKit
    {
        public static GameObject Make(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            return Make(name, parent, active).AddComponent<T>();
        }

        public static GameObject UIObject(string name, Transform parent, bool active = true)
        {
            var go = Make(name, parent, active);
            go.AddComponent<RectTransform>();
            return go;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            var t = UIObject(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent)
        {
            return UIObject(name, parent).AddComponent<Image>();
        }

        // A button; the call is what the inspector wires to its onClick, if any.
        public static Button Button(string name, Transform parent, Action onClick = null)
        {
            var b = UIObject(name, parent).AddComponent<Button>();
            b.targetGraphic = b.gameObject.AddComponent<Image>();
            if (onClick != null)
                b.onClick.AddListener(() => onClick());
            return b;
        }

        // A panel's backdrop: an Image over the whole screen, which takes the touches meant for what is under the panel.
        public static void Backdrop(Component panel)
        {
            panel.gameObject.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
        }

        public static Camera MainCamera()
        {
            var cam = Make<Camera>("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            return cam;
        }
    }
}
