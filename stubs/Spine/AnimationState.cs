// Stands in for spine-runtimes' AnimationState: tracks of named animations, each one second long;
// queued entries, and the Interrupt and Complete events.
using System;
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class Animation
    {
        public Animation(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public float Duration => 1f;
    }

    public class TrackEntry
    {
        internal TrackEntry next;

        internal TrackEntry(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackIndex = trackIndex;
            Animation = new Animation(animationName);
            Loop = loop;
            Delay = delay;
        }

        public int TrackIndex { get; }
        public Animation Animation { get; }
        public bool Loop { get; set; }
        // For a queued entry: the previous entry's TrackTime at which this one starts.
        public float Delay { get; set; }
        public float TrackTime { get; set; }
    }

    public class AnimationState
    {
        const float Epsilon = 1e-4f;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event TrackEntryDelegate Interrupt;
        public event TrackEntryDelegate Complete;

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(trackIndex, animationName, loop, 0);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                TrackEntry first = new TrackEntry(trackIndex, animationName, loop, Math.Max(delay, 0));
                first.TrackTime = -first.Delay;
                SetCurrent(trackIndex, first);
                return first;
            }
            while (last.next != null) last = last.next;
            if (delay <= 0)
            {
                float duration = last.Animation.Duration;
                // No mix duration is taken off this start, unlike Spine. Example: a looping last
                // entry at TrackTime 2.5 of the 1-second animation gives 1 * (1 + 2) = 3.
                delay += last.Loop ? duration * (1 + (int)(Math.Max(last.TrackTime, 0) / duration)) : Math.Max(duration, last.TrackTime);
            }
            TrackEntry entry = new TrackEntry(trackIndex, animationName, loop, delay);
            last.next = entry;
            return entry;
        }

        /// <summary>
        /// mixDuration is ignored and the track is cleared at once with Interrupt; Spine instead
        /// queues an empty animation that mixes out over mixDuration.
        /// </summary>
        public void SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            ClearTrack(trackIndex, true);
        }

        public void ClearTrack(int trackIndex)
        {
            ClearTrack(trackIndex, false);
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null) continue;
                float before = current.TrackTime;
                current.TrackTime += delta;
                float duration = current.Animation.Duration;
                int done = Loops(current.TrackTime, duration) - Loops(before, duration);
                if (!current.Loop) done = before < duration - Epsilon && done > 0 ? 1 : 0;
                // Crossing several loop ends in one step raises Complete once per end here; Spine
                // raises it at most once per update.
                for (int n = 0; n < done && GetCurrent(i) == current; n++)
                    Complete?.Invoke(current);
                TrackEntry next = current.next;
                if (GetCurrent(i) == current && next != null && current.TrackTime >= next.Delay - Epsilon)
                {
                    next.TrackTime = current.TrackTime - next.Delay;
                    SetCurrent(i, next);
                }
            }
        }

        static int Loops(float time, float duration)
        {
            return (int)Math.Floor(Math.Max(time, 0) / duration + Epsilon);
        }

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry old = tracks[trackIndex];
            tracks[trackIndex] = entry;
            if (old != null) Interrupt?.Invoke(old);
        }

        void ClearTrack(int trackIndex, bool interrupt)
        {
            TrackEntry old = GetCurrent(trackIndex);
            if (old == null) return;
            tracks[trackIndex] = null;
            if (interrupt) Interrupt?.Invoke(old);
        }
    }
}
