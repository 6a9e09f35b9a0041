// Stand-in for Unity's rendering and audio components. Nothing is drawn or heard: each keeps
// what the game sets (sprites, colours, sorting, particle play state, audio play state) so the
// game's code runs and what it asked for can be read back. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public static Sprite Placeholder(string name) => new Sprite { name = name };
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        public Color color = Color.white;
        public Vector2 GetTextureOffset(string name) => _offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
        public void SetTextureOffset(string name, Vector2 value) => _offsets[name] = value;
    }

    public class Renderer : Component
    {
        public int sortingLayerID;
        public string sortingLayerName = "Default";
        public Material sharedMaterial = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    public class LineRenderer : Renderer
    {
        public float widthMultiplier = 1f;
        public Color startColor = Color.white;

        public void SetPosition(int index, Vector3 position) { }
    }

    public class TrailRenderer : Renderer
    {
    }

    public enum ParticleSystemSimulationSpace { Local, Custom }

    public class ParticleSystem : Component
    {
        bool _playing;
        internal ParticleSystemSimulationSpace simulationSpace;
        internal Transform customSimulationSpace;

        public bool isPlaying => _playing && gameObject.activeInHierarchy && (loop || Time.time - _playTime < duration);
        internal bool loop = true;
        internal float duration = 5f;
        float _playTime;
        public MainModule main => new MainModule(this);

        public void Play() { _playing = true; _playTime = Time.time; }
        public void Stop() { _playing = false; }
        public void Clear() { }
        public void Emit(int count) { }

        public struct MainModule
        {
            readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }
            public ParticleSystemSimulationSpace simulationSpace { get { return _system.simulationSpace; } set { _system.simulationSpace = value; } }
            public Transform customSimulationSpace { get { return _system.customSimulationSpace; } set { _system.customSimulationSpace = value; } }
            public bool loop { get { return _system.loop; } set { _system.loop = value; } }
            public float duration { get { return _system.duration; } set { _system.duration = value; } }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        // The first enabled camera of an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.FindObjects(typeof(Camera)))
                    if (c.enabled && c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
        public static AudioClip Placeholder(string name, float length = 1f) => new AudioClip { name = name, length = length };
    }

    public class AudioSource : Behaviour
    {
        bool _playing;
        bool _paused;
        float _time;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;

        // The clips started with PlayOneShot, newest last (nothing is heard here).
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        readonly List<(AudioClip clip, float end)> _shots = new List<(AudioClip, float)>();
        float _heard;

        public bool isPlaying => _playing && !_paused && gameObject.activeInHierarchy;

        // The clips heard from it now: the one played and the one-shots not yet over (the host's `screen`).
        public IEnumerable<AudioClip> clipsPlaying => _paused || !isActiveAndEnabled ? Enumerable.Empty<AudioClip>() : _shots.Select(s => s.clip).Prepend(_playing ? clip : null).Where(c => c != null);

        public void Play() { _playing = clip != null; _paused = false; _time = 0f; }
        public void Stop() { _playing = false; _paused = false; _time = 0f; }
        public void Pause() { _paused = true; }
        public void UnPause() { _paused = false; }
        public void PlayOneShot(AudioClip clip) { if (clip != null) { oneShots.Add(clip); _shots.Add((clip, _heard + clip.length)); } }

        void Update()
        {
            if (_paused || AudioListener.pause)
                return;
            _heard += Time.unscaledDeltaTime;
            _shots.RemoveAll(s => s.end <= _heard);
            if (!_playing)
                return;
            _time += Time.unscaledDeltaTime;
            if (_time >= clip.length)
            {
                if (loop)
                    _time %= Math.Max(clip.length, 1e-3f);
                else
                    Stop();
            }
        }

        internal override Component CloneInto(GameObject target)
        {
            var copy = (AudioSource)Activator.CreateInstance(typeof(AudioSource), true);
            copy._gameObject = target;
            copy.clip = clip;
            copy.volume = volume;
            copy.pitch = pitch;
            copy.loop = loop;
            copy.mute = mute;
            copy.SetEnabledSilently(enabled);
            return copy;
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
