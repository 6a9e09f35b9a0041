// Stand-in for the Spine runtime (spine-csharp, namespace Spine): the skeleton data the host
// supplies (animations with a duration and timed events, as an exported skeleton holds them),
// Animation, Event, EventData and Skeleton. Nothing is drawn; only time and events matter.
using System;
using System.Collections.Generic;

namespace Spine
{
    // The animations of one skeleton, registered by the host or scene builder.
    public class SkeletonData
    {
        private readonly Dictionary<string, Animation> _animations = new Dictionary<string, Animation>();
        private readonly Dictionary<string, EventData> _events = new Dictionary<string, EventData>();
        private readonly Dictionary<string, Animation> _missing = new Dictionary<string, Animation>();

        // Registers (or replaces) an animation with its duration and its events (name, time).
        public Animation AddAnimation(string name, float duration, params (string name, float time)[] events)
        {
            var animation = new Animation(name, duration);
            if (events != null)
            {
                foreach (var e in events)
                {
                    animation.AddEvent(new Event(e.time, FindOrAddEvent(e.name)));
                }
            }
            _animations[name] = animation;
            return animation;
        }

        // The animation with that name, or null.
        public Animation FindAnimation(string animationName)
        {
            Animation animation;
            return animationName != null && _animations.TryGetValue(animationName, out animation) ? animation : null;
        }

        // The animation with that name; an unknown one is warned about once and plays with duration 0.
        internal Animation FindOrMissing(string animationName)
        {
            Animation animation = FindAnimation(animationName);
            if (animation != null)
            {
                return animation;
            }
            string key = animationName ?? "";
            if (!_missing.TryGetValue(key, out animation))
            {
                UnityEngine.Debug.LogWarning("Spine: animation '" + key + "' is not in the skeleton data; it plays with duration 0");
                animation = new Animation(key, 0f);
                _missing[key] = animation;
            }
            return animation;
        }

        private EventData FindOrAddEvent(string eventName)
        {
            EventData data;
            if (!_events.TryGetValue(eventName, out data))
            {
                data = new EventData(eventName);
                _events[eventName] = data;
            }
            return data;
        }
    }

    public class Animation
    {
        public string name;
        public float duration;
        internal readonly List<Event> events = new List<Event>();

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = Math.Max(0f, duration);
        }

        public string Name { get { return name; } }

        internal void AddEvent(Event e)
        {
            int index = events.Count;
            while (index > 0 && events[index - 1].time > e.time)
            {
                index--;
            }
            events.Insert(index, e);
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class EventData
    {
        public string name;

        public EventData(string name)
        {
            this.name = name;
        }

        public string Name { get { return name; } }

        public override string ToString()
        {
            return name;
        }
    }

    public class Event
    {
        public EventData data;
        public float time;

        public Event(float time, EventData data)
        {
            this.time = time;
            this.data = data;
        }

        public EventData Data { get { return data; } }

        public override string ToString()
        {
            return data != null ? data.name : "<none>";
        }
    }

    public class Skeleton
    {
        // The skeleton's tint alpha.
        public float a = 1f;

        public void SetBonesToSetupPose()
        {
        }
    }
}
