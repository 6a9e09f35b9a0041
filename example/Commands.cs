// The typed commands of the start (and of the tests): wait, click, toggle, slide, key, app, tap,
// screen, prefs, quit. NAME is an object's name or the end of its path, unique among the
// active objects; click, toggle and slide reach only what is on screen (what `screen` lists).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public class Commands
    {
        readonly Action<string> _print;

        public Commands(Action<string> print)
        {
            _print = print;
        }

        // Runs one command line; false on quit.
        public bool Run(string line)
        {
            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? parts[1] : null;
            try
            {
                switch (parts[0])
                {
                    case "wait":
                        Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                        break;
                    case "click":
                        if (!Reach<Button>(arg).Click())
                            _print("(not interactable)");
                        Host.Step();
                        break;
                    case "toggle":
                        Reach<Toggle>(arg).isOn = parts[2] == "on";
                        Host.Step();
                        break;
                    case "slide":
                        Reach<Slider>(arg).value = float.Parse(parts[2], CultureInfo.InvariantCulture);
                        Host.Step();
                        break;
                    case "key":
                        Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                        Host.Step();
                        break;
                    case "app":
                        Host.SetApplicationPause(arg == "pause");
                        Host.Step();
                        break;
                    case "tap":
                        Host.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
                        Host.Step();
                        break;
                    case "screen":
                        PrintScreen();
                        break;
                    case "prefs":
                        foreach (var p in PlayerPrefs.All.OrderBy(p => p.Key))
                            _print($"{p.Key} = {Convert.ToString(p.Value, CultureInfo.InvariantCulture)}");
                        break;
                    case "quit":
                        return false;
                    default:
                        _print("unknown command: " + parts[0] + " (wait, click, toggle, slide, key, app, tap, screen, prefs, quit)");
                        break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
            {
                _print("cannot: " + e.Message);
            }
            return true;
        }

        public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        // The one active object whose name or end of path is the given one.
        public static GameObject Find(string name)
        {
            var found = Host.Objects.Where(o => o.activeInHierarchy)
                .Where(o => { var p = PathOf(o.transform); return p == name || p.EndsWith("/" + name); }).ToArray();
            if (found.Length == 1)
                return found[0];
            throw new ArgumentException(found.Length == 0 ? $"no active object named {name}" : $"{found.Length} active objects named {name}: " + string.Join(", ", found.Select(o => PathOf(o.transform))));
        }

        static T Reach<T>(string name)
        {
            var go = Find(name);
            if (!Host.IsOnScreen(go))
                throw new ArgumentException($"{name} is not on screen");
            return go.GetComponent<T>();
        }

        void PrintScreen()
        {
            _print($"Scene  {Host.activeScene} {Host.activeSceneName}");
            foreach (var o in Host.Objects.Where(Host.IsOnScreen))
            {
                string path = PathOf(o.transform);
                Vector2 p = o.transform.position - o.transform.root.position;
                foreach (var c in o.GetComponents<Behaviour>().Where(c => c.enabled))
                {
                    string line = c switch
                    {
                        Text t => $"Text   {path}: \"{t.text}\"",
                        Button b => $"Button {path}" + (b.IsInteractable() ? "" : " (not interactable)"),
                        Toggle t => $"Toggle {path}: " + (t.isOn ? "on" : "off"),
                        Slider s => $"Slider {path}: {s.value:0.##}",
                        Image i when i.color.a > 0f && o.GetComponent<Selectable>() == null => $"Image  {path}" + (i.type == Image.Type.Filled ? $": fill {i.fillAmount:0.##}" : $" at ({p.x:0}, {p.y:0})"),
                        _ => null
                    };
                    if (line != null)
                        _print(line);
                }
            }
            foreach (var source in Host.Objects.SelectMany(o => o.GetComponents<AudioSource>()))
                foreach (var clip in source.clipsPlaying)
                    _print($"Audio  {PathOf(source.transform)}: {clip.name}");
        }
    }
}
