// Stand-in for the Spine runtime: SkeletonAnimation with its AnimationState (tracks, queued animations, Start/End/Complete events); every animation lasts one second.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        /// <summary>No skeleton data is read: every animation takes this long.</summary>
        public const float PlainDuration = 1f;

        public Animation(string name) { Name = name; }
        public string Name { get; private set; }
        public float Duration { get { return PlainDuration; } }
        public override string ToString() { return Name; }
    }

    /// <summary>
    /// Both methods do nothing here, so there is no pose to set, unlike Spine's Skeleton, which
    /// resets slots to the setup pose and advances its time on Update.
    /// </summary>
    public class Skeleton
    {
        public void SetSlotsToSetupPose() { }
        public void Update(float delta) { }
    }

    /// <summary>Mix durations between animations.</summary>
    public class AnimationStateData
    {
        private readonly Dictionary<string, float> mixes = new Dictionary<string, float>();
        public float DefaultMix { get; set; }

        public void SetMix(string fromName, string toName, float duration) { mixes[fromName + "\n" + toName] = duration; }
        public float GetMix(string fromName, string toName)
        {
            return fromName != null && toName != null && mixes.TryGetValue(fromName + "\n" + toName, out var d) ? d : DefaultMix;
        }
    }

    public class TrackEntry
    {
        internal TrackEntry next;
        internal float lastTime;

        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1f;
        public TrackEntry Next { get { return next; } }

        public event AnimationState.TrackEntryDelegate Start, End, Complete;

        internal void OnStart() { Start?.Invoke(this); }
        internal void OnEnd() { End?.Invoke(this); }
        internal void OnComplete() { Complete?.Invoke(this); }

        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }

    /// <summary>Tracks of animations: SetAnimation replaces a track, AddAnimation queues after a delay;
    /// Update advances time and raises the events after the step.</summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        private readonly List<TrackEntry> tracks = new List<TrackEntry>();
        private readonly List<KeyValuePair<TrackEntry, int>> queue = new List<KeyValuePair<TrackEntry, int>>();

        public AnimationState(AnimationStateData data) { Data = data ?? new AnimationStateData(); }

        public AnimationStateData Data { get; private set; }
        public float TimeScale { get; set; } = 1f;

        public event TrackEntryDelegate Start, End, Complete;

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = NewEntry(trackIndex, animationName, loop);
            var current = GetCurrent(trackIndex);
            // The current entry ends at once with no mix into the new one, where Spine mixes from
            // the old animation over the mix duration.
            if (current != null) { current.next = null; Queue(current, EndEvent); }
            SetCurrent(trackIndex, entry);
            Drain();
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = NewEntry(trackIndex, animationName, loop);
            var last = GetCurrent(trackIndex);
            if (last == null)
            {
                entry.Delay = delay;
                SetCurrent(trackIndex, entry);
                Drain();
                return entry;
            }
            while (last.next != null) last = last.next;
            if (delay <= 0f)
            {
                float duration = last.Animation.Duration;
                if (last.Loop) delay += duration * (1 + (int)(last.TrackTime / duration));
                else delay += Math.Max(duration, last.TrackTime);
                delay -= Data.GetMix(last.Animation.Name, animationName);
                if (delay < 0f) delay = 0f;
            }
            entry.Delay = delay;
            last.next = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            var current = GetCurrent(trackIndex);
            if (current == null) return;
            tracks[trackIndex] = null;
            Queue(current, EndEvent);
            Drain();
        }

        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var current = tracks[i];
                if (current == null) continue;
                float step = delta * current.TimeScale;
                current.lastTime = current.TrackTime;
                current.TrackTime += step;
                QueueComplete(current);
                var next = current.next;
                if (next != null && current.TrackTime >= next.Delay)
                {
                    float overshoot = current.TrackTime - next.Delay;
                    Queue(current, EndEvent);
                    SetCurrent(i, next);
                    next.TrackTime = overshoot;
                }
            }
            Drain();
        }

        /// <summary>
        /// Nothing is posed and true is always returned, while Spine's Apply poses the skeleton and
        /// reports whether any animation was applied.
        /// </summary>
        public bool Apply(Skeleton skeleton) { return true; }

        private const int StartEvent = 0, EndEvent = 1, CompleteEvent = 2;

        private TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
        {
            return new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop };
        }

        private void SetCurrent(int index, TrackEntry entry)
        {
            while (tracks.Count <= index) tracks.Add(null);
            tracks[index] = entry;
            Queue(entry, StartEvent);
        }

        /// <summary>Complete fires when a non-looping animation reaches its end, and at the end of each loop.</summary>
        private void QueueComplete(TrackEntry e)
        {
            float d = e.Animation.Duration;
            if (e.Loop)
            {
                int before = (int)Math.Floor(e.lastTime / d), after = (int)Math.Floor(e.TrackTime / d);
                for (int n = before; n < after; n++) Queue(e, CompleteEvent);
            }
            else if (e.TrackTime >= d && e.lastTime < d) Queue(e, CompleteEvent);
        }

        private void Queue(TrackEntry e, int kind) { queue.Add(new KeyValuePair<TrackEntry, int>(e, kind)); }

        private void Drain()
        {
            while (queue.Count > 0)
            {
                var item = queue[0];
                queue.RemoveAt(0);
                var e = item.Key;
                switch (item.Value)
                {
                    case StartEvent: e.OnStart(); Start?.Invoke(e); break;
                    case EndEvent: e.OnEnd(); End?.Invoke(e); break;
                    case CompleteEvent: e.OnComplete(); Complete?.Invoke(e); break;
                }
            }
        }
    }
}

/// <summary>The skeleton data of an animated model (nothing is read).</summary>
public class SkeletonDataAsset : UnityEngine.Object
{
    public float defaultMix;
    public void Clear() { }
}

/// <summary>An animated Spine model: its state advances each frame by Time.deltaTime times timeScale.</summary>
public class SkeletonAnimation : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public float timeScale = 1f;
    public bool loop;

    [NonSerialized] private Spine.Skeleton mSkeleton;
    [NonSerialized] private Spine.AnimationState mState;
    [NonSerialized] private string mAnimationName;

    public Spine.Skeleton skeleton { get { if (mSkeleton == null) Reset(); return mSkeleton; } }
    public Spine.AnimationState state { get { if (mState == null) Reset(); return mState; } }
    /// <summary>
    /// Always true here, whereas spine-unity reports false until skeleton data has loaded.
    /// </summary>
    public bool valid { get { return true; } }

    /// <summary>The looping animation of track 0, as the inspector's AnimationName sets it.</summary>
    public string AnimationName
    {
        get { var e = state.GetCurrent(0); return e == null ? null : e.Animation.Name; }
        set
        {
            mAnimationName = value;
            if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
            else state.SetAnimation(0, value, loop);
        }
    }

    /// <summary>Builds the skeleton and a new state (handlers on the old state are dropped).</summary>
    public virtual void Reset()
    {
        mSkeleton = new Spine.Skeleton();
        mState = new Spine.AnimationState(new Spine.AnimationStateData { DefaultMix = skeletonDataAsset == null ? 0f : skeletonDataAsset.defaultMix });
    }

    public virtual void Awake() { if (mState == null) Reset(); }

    public virtual void Update() { Update(Time.deltaTime); }

    public virtual void Update(float deltaTime)
    {
        deltaTime *= timeScale;
        skeleton.Update(deltaTime);
        state.Update(deltaTime);
        state.Apply(mSkeleton);
    }
}
