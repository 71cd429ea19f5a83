// Stand-in for the Spine runtime (Spine, Spine.Unity): the animation state the scripts drive.
// In place of the skeleton data the host gives each skeleton its animations (name, length,
// event times). Events fire as the track's time passes them; Complete fires at the end of a
// one-shot animation and at each loop. Not Spine's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration, params float[] eventTimes)
        {
            Name = name;
            Duration = duration;
            EventTimes = eventTimes;
        }

        public string Name { get; private set; }
        public float Duration { get; private set; }
        internal float[] EventTimes;
    }

    public class Event
    {
        public Event(float time) { Time = time; }

        public float Time { get; private set; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float TrackTime { get; internal set; }
        internal bool m_Completed;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        Dictionary<string, Animation> m_Animations = new Dictionary<string, Animation>();
        TrackEntry m_Current;

        public TrackEntry Current { get { return m_Current; } }

        // The skeleton data's animations, given by the host.
        public void AddAnimation(Animation animation) { m_Animations[animation.Name] = animation; }

        /// <summary>
        /// trackIndex is ignored. This stub keeps one track, so every call replaces the current
        /// entry, unlike Spine, which keeps a separate entry for each track index.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (!m_Animations.TryGetValue(animationName, out var animation))
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            m_Current = new TrackEntry { Animation = animation, Loop = loop };
            return m_Current;
        }

        public void ClearTracks() { m_Current = null; }

        public void Update(float delta)
        {
            TrackEntry entry = m_Current;
            if (entry == null || delta <= 0 || entry.m_Completed)
                return;
            float duration = entry.Animation.Duration;
            float from = entry.TrackTime, to = from + delta;
            entry.TrackTime = to;
            while (true)
            {
                foreach (float time in entry.Animation.EventTimes)
                    if (time > from && time <= Math.Min(to, duration))
                    {
                        Event?.Invoke(entry, new Event(time));
                        if (m_Current != entry)
                            return;
                    }
                if (to < duration)
                    return;
                entry.m_Completed = !entry.Loop;
                Complete?.Invoke(entry);
                if (m_Current != entry || !entry.Loop || duration <= 0)
                    return;
                from = 0;
                to -= duration;
                entry.TrackTime = to;
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public AnimationState state = new AnimationState();
        public float timeScale = 1f;

        void Update() { state.Update(Time.deltaTime * timeScale); }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        AnimationState m_State = new AnimationState();
        public float timeScale = 1f;

        public AnimationState AnimationState { get { return m_State; } }

        void Update() { m_State.Update(Time.deltaTime * timeScale); }
    }
}
