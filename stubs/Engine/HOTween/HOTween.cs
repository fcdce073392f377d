// Stands in for HOTween (Holoville.HOTween), the tweening library: a small working replacement. HOTween.To
// animates the named properties and public fields of any object by reflection, frame by frame from a hidden
// driver object named "HOTween", and calls OnComplete after the tween's full duration.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInSine,
        EaseOutSine,
        EaseInOutSine,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad,
        EaseOutCubic,
        EaseOutExpo,
        EaseOutElastic,
        EaseInBack,
        EaseOutBack,
        EaseInOutBack,
        EaseOutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental,
        YoyoInverse
    }

    /// <summary>
    /// Only two kinds here; HOTween also has LateUpdate and TimeScaleIndependentUpdate, the latter
    /// running tweens while Time.timeScale is zero.
    /// </summary>
    public enum UpdateType
    {
        Update,
        FixedUpdate
    }

    public static class HOTween
    {
        private static readonly List<ABSTweenComponent> _tweens = new List<ABSTweenComponent>();
        private static HOTweenComponent _driver;

        public static void Init()
        {
            if (_driver == null)
            {
                _driver = new GameObject("HOTween").AddComponent<HOTweenComponent>();
            }
        }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tweener = new Tweener(target, duration, parms);
            Add(tweener);
            return tweener;
        }

        /// <summary>
        /// Kills the tweens of that target (or that tween itself), those inside sequences too.
        /// </summary>
        public static int Kill(object target)
        {
            int count = 0;
            foreach (ABSTweenComponent tween in _tweens.ToArray())
            {
                count += tween.KillMatching(target);
            }
            return count;
        }

        public static bool IsTweening(object target)
        {
            return _tweens.Exists(tween => tween.IsTweening(target));
        }

        public static int Rewind(object target)
        {
            List<ABSTweenComponent> found = _tweens.FindAll(tween => tween.Matches(target));
            found.ForEach(tween => tween.Rewind());
            return found.Count;
        }

        internal static void Add(ABSTweenComponent tween)
        {
            Init();
            _tweens.Add(tween);
        }

        internal static void Remove(ABSTweenComponent tween)
        {
            _tweens.Remove(tween);
        }

        internal static void DoUpdate(UpdateType type, float deltaTime)
        {
            foreach (ABSTweenComponent tween in _tweens.ToArray())
            {
                if (tween.UpdateKind != type || tween.IsKilled)
                {
                    continue;
                }
                if (!tween.IsPaused && !tween.isComplete && !tween.TargetDestroyed)
                {
                    tween.Goto(tween.Elapsed + deltaTime);
                }
                if (tween.isComplete || tween.TargetDestroyed)
                {
                    tween.Kill();
                }
            }
        }
    }

    public class TweenParms
    {
        internal readonly List<PropTween> Props = new List<PropTween>();
        internal EaseType EaseKind = EaseType.EaseOutQuad;
        internal float DelayTime;
        internal int LoopCount = 1;
        internal LoopType LoopKind = LoopType.Restart;
        internal bool Paused;
        internal UpdateType UpdateKind = Holoville.HOTween.UpdateType.Update;
        internal TweenDelegate.TweenCallback StartCallback;
        internal TweenDelegate.TweenCallback UpdateCallback;
        internal TweenDelegate.TweenCallback StepCompleteCallback;
        internal TweenDelegate.TweenCallback CompleteCallback;

        public TweenParms Prop(string propName, object endValue)
        {
            return Prop(propName, endValue, false);
        }

        public TweenParms Prop(string propName, object endValue, bool isRelative)
        {
            Props.Add(new PropTween(propName, endValue, isRelative, null));
            return this;
        }

        public TweenParms Prop(string propName, ABSTweenPlugin plugin)
        {
            Props.Add(new PropTween(propName, plugin.EndValue, false, plugin.EaseKind));
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            EaseKind = easeType;
            return this;
        }

        public TweenParms Delay(float delay)
        {
            DelayTime = delay;
            return this;
        }

        public TweenParms Loops(int loops)
        {
            LoopCount = loops;
            return this;
        }

        public TweenParms Loops(int loops, LoopType loopType)
        {
            LoopKind = loopType;
            return Loops(loops);
        }

        public TweenParms Pause(bool pause)
        {
            Paused = pause;
            return this;
        }

        public TweenParms UpdateType(UpdateType updateType)
        {
            UpdateKind = updateType;
            return this;
        }

        public TweenParms OnStart(TweenDelegate.TweenCallback callback)
        {
            StartCallback = callback;
            return this;
        }

        public TweenParms OnUpdate(TweenDelegate.TweenCallback callback)
        {
            UpdateCallback = callback;
            return this;
        }

        public TweenParms OnStepComplete(TweenDelegate.TweenCallback callback)
        {
            StepCompleteCallback = callback;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback callback)
        {
            CompleteCallback = callback;
            return this;
        }
    }

    /// <summary>
    /// One tween of one target: its properties go from their values at its start (after the delay) to the end
    /// values, eased, over each loop.
    /// </summary>
    public class Tweener : ABSTweenComponent
    {
        private readonly object _target;
        private readonly float _duration;
        private readonly EaseType _ease;
        private readonly List<PropTween> _props;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            _target = target;
            _duration = duration;
            _ease = parms.EaseKind;
            _props = parms.Props;
            Delay = parms.DelayTime;
            Loops = parms.LoopCount;
            LoopKind = parms.LoopKind;
            IsPaused = parms.Paused;
            UpdateKind = parms.UpdateKind;
            OnStart = parms.StartCallback;
            OnUpdate = parms.UpdateCallback;
            OnStepComplete = parms.StepCompleteCallback;
            OnComplete = parms.CompleteCallback;
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        internal override bool TargetDestroyed
        {
            get { return _target is UnityEngine.Object && (UnityEngine.Object)_target == null; }
        }

        internal override bool Matches(object target)
        {
            return this == target || _target == target;
        }

        internal override void Startup()
        {
            _props.RemoveAll(prop => !prop.Startup(_target));
        }

        internal override void Apply(int loop, float time)
        {
            float position = _duration > 0 ? time / _duration : 1f;
            bool back = (LoopKind == LoopType.Yoyo || LoopKind == LoopType.YoyoInverse) && loop % 2 == 1;
            foreach (PropTween prop in _props)
            {
                EaseType ease = prop.EaseKind ?? _ease;
                float eased = !back ? Easing.Evaluate(ease, position)
                    : LoopKind == LoopType.Yoyo ? Easing.Evaluate(ease, 1 - position) : 1 - Easing.Evaluate(ease, position);
                prop.Set(_target, (LoopKind == LoopType.Incremental ? loop : 0) + eased);
            }
        }

        /// <summary>
        /// Moves to the given time inside its sequence; before its insertion time it waits, or goes back to
        /// its start if the sequence ran back past it.
        /// </summary>
        internal void Seek(float time)
        {
            if (time < 0)
            {
                if (Elapsed <= 0)
                {
                    return;
                }
                time = 0;
            }
            if (!TargetDestroyed)
            {
                Goto(Math.Min(time, FullDuration));
            }
        }
    }

    /// <summary>
    /// Holds no settings, so the constructor and Clear take nothing from it and a sequence's loops
    /// and loop type are set only through its properties; HOTween's SequenceParms also carry loops,
    /// callbacks and the update type.
    /// </summary>
    public class SequenceParms
    {
    }

    /// <summary>
    /// Tweens placed on one timeline; created paused, it runs after Play.
    /// </summary>
    public class Sequence : ABSTweenComponent
    {
        private readonly List<KeyValuePair<float, Tweener>> _items = new List<KeyValuePair<float, Tweener>>();
        private float _duration;

        public Sequence() : this(null)
        {
        }

        public Sequence(SequenceParms parms)
        {
            IsPaused = true;
            HOTween.Add(this);
        }

        public float duration
        {
            get { return _duration; }
        }

        public int loops
        {
            get { return Loops; }
            set { Loops = value; }
        }

        public LoopType loopType
        {
            get { return LoopKind; }
            set { LoopKind = value; }
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        /// <summary>
        /// Takes only a Tweener, whereas HOTween's Insert also accepts a whole sequence to nest.
        /// </summary>
        public float Insert(float time, Tweener tweener)
        {
            HOTween.Remove(tweener);
            _items.Add(new KeyValuePair<float, Tweener>(time, tweener));
            _duration = Math.Max(_duration, time + tweener.FullDuration);
            return _duration;
        }

        public void Play()
        {
            IsPaused = false;
        }

        /// <summary>
        /// The parms are ignored, so loops, loop type and callbacks stay as they were; HOTween's
        /// Clear applies the given SequenceParms.
        /// </summary>
        public void Clear(SequenceParms parms)
        {
            _items.Clear();
            _duration = 0;
        }

        internal override bool Matches(object target)
        {
            return this == target;
        }

        internal override bool IsTweening(object target)
        {
            return base.IsTweening(target) || (!IsPaused && !isComplete && _items.Exists(item => item.Value.IsTweening(target)));
        }

        internal override int KillMatching(object target)
        {
            int count = _items.RemoveAll(item => item.Value.Matches(target));
            return count + base.KillMatching(target);
        }

        internal override void Apply(int loop, float time)
        {
            if ((LoopKind == LoopType.Yoyo || LoopKind == LoopType.YoyoInverse) && loop % 2 == 1)
            {
                time = _duration - time;
            }
            foreach (KeyValuePair<float, Tweener> item in _items.ToArray())
            {
                // At the sequence's end every tween is at its own end (float sums may fall just short).
                item.Value.Seek(time >= _duration ? item.Value.FullDuration : time - item.Key);
            }
        }
    }
}
