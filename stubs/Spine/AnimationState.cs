// Stand-in for the Spine runtime's AnimationState and TrackEntry (namespace Spine): tracks that
// play animations from the skeleton data, SetAnimation / AddAnimation (with delay, after the
// previous entry) / empty animations / ClearTrack(s) / GetCurrent, and the Event and Complete
// events. Update(delta) moves each track on by delta * TrackEntry.TimeScale; `Event` fires when
// an event's time is passed, `Complete` when a non-looping animation reaches its end and at the
// end of every loop of a looping one. As in Spine, the events of one Update are queued and
// raised after the tracks were moved, so a handler may set animations freely. An entry that
// is replaced while mixing out (mix duration > 0, e.g. an empty animation's) still completes.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public Animation animation;
        internal TrackEntry next;
        internal TrackEntry mixingFrom;
        internal float mixTime;
        internal bool applied;

        internal TrackEntry(Animation animation, bool loop)
        {
            this.animation = animation;
            Loop = loop;
            TrackEnd = float.MaxValue;
            TimeScale = 1f;
        }

        public Animation Animation { get { return animation; } }

        public bool Loop { get; set; }

        // Seconds (of this entry's time) to wait before it plays.
        public float Delay { get; set; }

        // Seconds this entry has played.
        public float TrackTime { get; set; }

        // The track time at which the track is cleared (empty animations end so).
        public float TrackEnd { get; set; }

        public float TimeScale { get; set; }

        public float MixDuration { get; set; }

        public override string ToString()
        {
            return animation != null ? animation.name : "<none>";
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Complete;

        public event TrackEntryEventDelegate Event;

        private static readonly Animation EmptyAnimation = new Animation("<empty>", 0f);
        private const float MixEndTolerance = 1e-4f;

        private readonly Func<SkeletonData> _data;
        private readonly List<TrackEntry> _tracks = new List<TrackEntry>();
        private readonly List<KeyValuePair<TrackEntry, Event>> _queue = new List<KeyValuePair<TrackEntry, Event>>();
        private bool _draining;

        internal AnimationState(Func<SkeletonData> data)
        {
            _data = data;
        }

        #region Tracks
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, FindAnimation(animationName), loop);
        }

        // Queues an animation after the last one of the track; a delay of 0 or less counts from that one's end.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return AddAnimation(trackIndex, FindAnimation(animationName), loop, delay);
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            TrackEntry entry = SetAnimation(trackIndex, EmptyAnimation, false);
            entry.MixDuration = mixDuration;
            entry.TrackEnd = mixDuration;
            return entry;
        }

        public TrackEntry AddEmptyAnimation(int trackIndex, float mixDuration, float delay)
        {
            if (delay <= 0f)
            {
                delay -= mixDuration;
            }
            TrackEntry entry = AddAnimation(trackIndex, EmptyAnimation, false, delay);
            entry.MixDuration = mixDuration;
            entry.TrackEnd = mixDuration;
            return entry;
        }

        public void SetEmptyAnimations(float mixDuration)
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                if (_tracks[i] != null)
                {
                    SetEmptyAnimation(i, mixDuration);
                }
            }
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null)
            {
                return;
            }
            current.next = null;
            current.mixingFrom = null;
            _tracks[trackIndex] = null;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                ClearTrack(i);
            }
        }
        #endregion

        #region Update
        // Moves every track on by delta seconds, then raises the events and completions that were passed.
        public void Update(float delta)
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                TrackEntry current = _tracks[i];
                if (current == null)
                {
                    continue;
                }
                float remaining = delta;
                if (current.Delay > 0f)
                {
                    current.Delay -= delta * current.TimeScale;
                    if (current.Delay > 0f)
                    {
                        continue;
                    }
                    remaining = current.TimeScale > 0f ? -current.Delay / current.TimeScale : 0f;
                    current.Delay = 0f;
                }
                UpdateMixingFrom(current, delta);
                AdvanceTrack(i, current, remaining);
            }
            Drain();
        }

        private void AdvanceTrack(int trackIndex, TrackEntry entry, float remaining)
        {
            for (int guard = 0; ; guard++)
            {
                float before = entry.TrackTime;
                float after = before + remaining * entry.TimeScale;
                TrackEntry next = entry.next;
                if (next != null && after >= next.Delay && guard < 100)
                {
                    float switchAt = Math.Max(next.Delay, before);
                    QueueEvents(entry, before, switchAt);
                    entry.TrackTime = switchAt;
                    float used = entry.TimeScale > 0f ? (switchAt - before) / entry.TimeScale : 0f;
                    remaining = Math.Max(0f, remaining - used);
                    entry.next = null;
                    next.Delay = 0f;
                    SetCurrent(trackIndex, next, entry);
                    entry = next;
                    continue;
                }
                QueueEvents(entry, before, after);
                entry.TrackTime = after;
                if (next == null && entry.TrackTime >= entry.TrackEnd && entry.mixingFrom == null)
                {
                    _tracks[trackIndex] = null;
                }
                return;
            }
        }

        private void UpdateMixingFrom(TrackEntry to, float delta)
        {
            TrackEntry from = to.mixingFrom;
            if (from == null)
            {
                return;
            }
            if (to.MixDuration <= 0f || to.mixTime >= to.MixDuration)
            {
                to.mixingFrom = null;
                return;
            }
            float before = from.TrackTime;
            float after = before + delta * from.TimeScale;
            float duration = from.animation.duration;
            if (duration > 0f)
            {
                // AddEmptyAnimation(track, mix, 0) ends the mix exactly at the end of the entry
                // mixing out: a small tolerance keeps its Complete from hanging on rounding.
                float end = duration - MixEndTolerance;
                bool complete = from.Loop
                    ? Math.Floor(after / duration) > Math.Floor(before / duration)
                    : before < end && after >= end;
                if (complete)
                {
                    _queue.Add(new KeyValuePair<TrackEntry, Event>(from, null));
                }
            }
            from.TrackTime = after;
            to.mixTime += delta;
            if (to.mixTime >= to.MixDuration)
            {
                to.mixingFrom = null;
            }
        }

        // Queues the events and completions of an entry whose track time goes from..to.
        private void QueueEvents(TrackEntry entry, float from, float to)
        {
            bool first = !entry.applied;
            entry.applied = true;
            float duration = entry.animation.duration;
            if (duration <= 0f)
            {
                if (entry.Loop || first)
                {
                    _queue.Add(new KeyValuePair<TrackEntry, Event>(entry, null));
                }
                return;
            }
            if (to < from)
            {
                to = from;
            }
            if (!entry.Loop)
            {
                if (!first && from >= duration)
                {
                    return;
                }
                QueueEventRange(entry, from, Math.Min(to, duration), first);
                if (to >= duration)
                {
                    _queue.Add(new KeyValuePair<TrackEntry, Event>(entry, null));
                }
                return;
            }
            long startCycle = (long)Math.Floor(from / duration);
            long endCycle = (long)Math.Floor(to / duration);
            for (long cycle = startCycle; cycle <= endCycle; cycle++)
            {
                float low = cycle == startCycle ? from - cycle * duration : 0f;
                float high = cycle == endCycle ? to - cycle * duration : duration;
                QueueEventRange(entry, low, high, cycle != startCycle || first);
                if (cycle < endCycle)
                {
                    _queue.Add(new KeyValuePair<TrackEntry, Event>(entry, null));
                }
            }
        }

        private void QueueEventRange(TrackEntry entry, float low, float high, bool includeLow)
        {
            foreach (Event e in entry.animation.events)
            {
                if ((includeLow ? e.time >= low : e.time > low) && e.time <= high)
                {
                    _queue.Add(new KeyValuePair<TrackEntry, Event>(entry, e));
                }
            }
        }

        private void Drain()
        {
            if (_draining)
            {
                return;
            }
            _draining = true;
            try
            {
                for (int i = 0; i < _queue.Count; i++)
                {
                    KeyValuePair<TrackEntry, Event> item = _queue[i];
                    if (item.Value != null)
                    {
                        if (Event != null)
                        {
                            Event(item.Key, item.Value);
                        }
                    }
                    else if (Complete != null)
                    {
                        Complete(item.Key);
                    }
                }
            }
            finally
            {
                _queue.Clear();
                _draining = false;
            }
        }
        #endregion

        #region Helpers
        private TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current != null)
            {
                current.next = null;
            }
            var entry = new TrackEntry(animation, loop);
            SetCurrent(trackIndex, entry, current);
            return entry;
        }

        private TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            while (last != null && last.next != null)
            {
                last = last.next;
            }
            var entry = new TrackEntry(animation, loop);
            if (last == null)
            {
                SetCurrent(trackIndex, entry, null);
            }
            else
            {
                last.next = entry;
                if (delay <= 0f)
                {
                    float duration = last.animation.duration;
                    if (duration > 0f)
                    {
                        if (last.Loop)
                        {
                            delay += duration * (1 + (int)(last.TrackTime / duration));
                        }
                        else
                        {
                            delay += Math.Max(duration, last.TrackTime);
                        }
                    }
                    else
                    {
                        delay = last.TrackTime;
                    }
                }
            }
            entry.Delay = delay;
            return entry;
        }

        private void SetCurrent(int trackIndex, TrackEntry entry, TrackEntry from)
        {
            while (_tracks.Count <= trackIndex)
            {
                _tracks.Add(null);
            }
            if (from != null)
            {
                entry.mixingFrom = from.applied ? from : from.mixingFrom;
                from.mixingFrom = null;
                entry.mixTime = 0f;
            }
            _tracks[trackIndex] = entry;
        }

        private Animation FindAnimation(string animationName)
        {
            SkeletonData data = _data != null ? _data() : null;
            if (data == null)
            {
                data = new SkeletonData();
            }
            return data.FindOrMissing(animationName);
        }
        #endregion
    }
}
