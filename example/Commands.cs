// The typed commands of the start (and of the tests): wait, click, toggle, slide, key, app, tap,
// screen, prefs, quit. NAME is an object's name or the end of its path, unique among the
// active objects.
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

        /// <summary>Runs one command line; false on quit.</summary>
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
                        if (!Find(arg).GetComponent<Button>().Click())
                            _print("(not interactable)");
                        Host.Step();
                        break;
                    case "toggle":
                        Find(arg).GetComponent<Toggle>().isOn = parts[2] == "on";
                        Host.Step();
                        break;
                    case "slide":
                        Find(arg).GetComponent<Slider>().value = float.Parse(parts[2], CultureInfo.InvariantCulture);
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

        /// <summary>The one active object whose name or end of path is the given one.</summary>
        public static GameObject Find(string name)
        {
            var found = Host.Objects.Where(o => o.activeInHierarchy)
                .Where(o => { var p = PathOf(o.transform); return p == name || p.EndsWith("/" + name); }).ToArray();
            if (found.Length == 1)
                return found[0];
            throw new ArgumentException(found.Length == 0 ? $"no active object named {name}" : $"{found.Length} active objects named {name}: " + string.Join(", ", found.Select(o => PathOf(o.transform))));
        }

        void PrintScreen()
        {
            foreach (var o in Host.Objects.Where(o => o.activeInHierarchy))
            {
                var text = o.GetComponent<Text>();
                if (text != null && text.enabled)
                    _print($"Text   {PathOf(o.transform)}: \"{text.text}\"");
                var button = o.GetComponent<Button>();
                if (button != null && button.enabled)
                    _print($"Button {PathOf(o.transform)}" + (button.IsInteractable() ? "" : " (not interactable)"));
            }
        }
    }
}
