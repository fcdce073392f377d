// Stands in for HOTween's core (Holoville.HOTween.Core): the callback delegate, the common part of tweens and
// sequences (delay, loops, callbacks, pause), the hidden driver component, the reflected properties and the
// ease equations.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }

    public abstract class ABSTweenComponent
    {
        internal float Delay;
        internal int Loops = 1;
        internal LoopType LoopKind = LoopType.Restart;
        internal UpdateType UpdateKind = UpdateType.Update;
        internal bool IsPaused;
        internal bool IsKilled;
        internal float Elapsed;
        internal TweenDelegate.TweenCallback OnStart;
        internal TweenDelegate.TweenCallback OnUpdate;
        internal TweenDelegate.TweenCallback OnStepComplete;
        internal TweenDelegate.TweenCallback OnComplete;
        private bool _isComplete;
        private bool _started;
        private int _completedLoops;

        public bool isComplete
        {
            get { return _isComplete; }
        }

        internal abstract float Duration { get; }

        internal float FullDuration
        {
            get { return Loops < 0 ? float.PositiveInfinity : Delay + Duration * Math.Max(Loops, 1); }
        }

        internal virtual bool TargetDestroyed
        {
            get { return false; }
        }

        internal abstract bool Matches(object target);

        internal virtual void Startup()
        {
        }

        internal abstract void Apply(int loop, float time);

        internal virtual bool IsTweening(object target)
        {
            return Matches(target) && !IsPaused && !_isComplete;
        }

        internal virtual int KillMatching(object target)
        {
            if (!Matches(target))
            {
                return 0;
            }
            Kill();
            return 1;
        }

        public void Kill()
        {
            IsKilled = true;
            HOTween.Remove(this);
        }

        /// <summary>
        /// Back to the start values, paused.
        /// </summary>
        public void Rewind()
        {
            Elapsed = 0;
            _completedLoops = 0;
            _isComplete = false;
            IsPaused = true;
            if (_started)
            {
                Apply(0, 0);
            }
        }

        /// <summary>
        /// Straight to the end, with its callbacks; a tween that loops forever has no end.
        /// </summary>
        public void Complete()
        {
            if (Loops >= 0)
            {
                Goto(FullDuration);
            }
        }

        /// <summary>
        /// Sets the targets as they are the given time after the tween began (its delay included), and calls
        /// the callbacks that this step reaches.
        /// </summary>
        internal void Goto(float time)
        {
            Elapsed = time;
            float tweenTime = time - Delay;
            if (tweenTime < 0)
            {
                return;
            }
            if (!_started)
            {
                _started = true;
                Startup();
                if (OnStart != null)
                {
                    OnStart();
                }
            }
            int loops = Math.Max(Loops, 1);
            bool done = Loops >= 0 && tweenTime >= Duration * loops;
            int loop = done ? loops - 1 : Duration > 0 ? (int)(tweenTime / Duration) : 0;
            Apply(loop, done ? Duration : loop == 0 ? tweenTime : tweenTime - loop * Duration);
            if (OnUpdate != null)
            {
                OnUpdate();
            }
            for (int steps = done ? loops : loop; _completedLoops < steps; _completedLoops++)
            {
                if (OnStepComplete != null)
                {
                    OnStepComplete();
                }
            }
            if (done && !_isComplete)
            {
                _isComplete = true;
                if (OnComplete != null)
                {
                    OnComplete();
                }
            }
        }
    }

    /// <summary>
    /// The hidden object that runs HOTween's tweens in the engine's frame loop (which runs one FixedUpdate a
    /// frame, so both steps are a frame long).
    /// </summary>
    public class HOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            HOTween.DoUpdate(UpdateType.Update, Time.deltaTime);
        }

        private void FixedUpdate()
        {
            HOTween.DoUpdate(UpdateType.FixedUpdate, Time.deltaTime);
        }
    }

    /// <summary>
    /// One tweened property or public field. Vector2, Vector3, Color, Rect, float and int values go component
    /// by component; a Quaternion property given a Vector3 goes through Euler angles.
    /// </summary>
    internal class PropTween
    {
        private readonly string _name;
        private readonly object _end;
        private readonly bool _isRelative;
        internal readonly EaseType? EaseKind;
        private PropertyInfo _property;
        private FieldInfo _field;
        private Type _type;
        private bool _euler;
        private float[] _start;
        private float[] _change;

        internal PropTween(string name, object end, bool isRelative, EaseType? ease)
        {
            _name = name;
            _end = end;
            _isRelative = isRelative;
            EaseKind = ease;
        }

        internal bool Startup(object target)
        {
            _property = target.GetType().GetProperty(_name);
            _field = _property == null ? target.GetType().GetField(_name) : null;
            if (_property == null && _field == null)
            {
                Debug.LogWarning("HOTween: " + _name + " is not a public property or field of " + target);
                return false;
            }
            object current = _property != null ? _property.GetValue(target, null) : _field.GetValue(target);
            _euler = current is Quaternion;
            if (_euler)
            {
                current = ((Quaternion)current).eulerAngles;
            }
            _type = current.GetType();
            _start = ToArray(current);
            // A Quaternion end value reaches Convert.ToSingle in ToArray and throws, whereas
            // HOTween's Quaternion plugin takes a Quaternion end value as well as a Vector3.
            _change = ToArray(_end);
            if (!_isRelative)
            {
                for (int i = 0; i < _change.Length; i++)
                {
                    _change[i] -= _start[i];
                }
            }
            return true;
        }

        internal void Set(object target, float position)
        {
            float[] values = new float[_start.Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = _start[i] + _change[i] * position;
            }
            object value = FromArray(values);
            if (_euler)
            {
                value = Quaternion.Euler((Vector3)value);
            }
            if (_property != null)
            {
                _property.SetValue(target, value, null);
            }
            else
            {
                _field.SetValue(target, value);
            }
        }

        private static float[] ToArray(object value)
        {
            if (value is Vector2)
            {
                Vector2 v = (Vector2)value;
                return new float[] { v.x, v.y };
            }
            if (value is Vector3)
            {
                Vector3 v = (Vector3)value;
                return new float[] { v.x, v.y, v.z };
            }
            if (value is Color)
            {
                Color c = (Color)value;
                return new float[] { c.r, c.g, c.b, c.a };
            }
            if (value is Rect)
            {
                Rect r = (Rect)value;
                return new float[] { r.x, r.y, r.width, r.height };
            }
            // A value of any other type, such as a Vector4 or a string, goes to Convert.ToSingle,
            // which throws for a Vector4 and for text that is not a number; HOTween tweens such
            // types through its plugins.
            return new float[] { Convert.ToSingle(value) };
        }

        private object FromArray(float[] v)
        {
            if (_type == typeof(Vector2))
            {
                return new Vector2(v[0], v[1]);
            }
            if (_type == typeof(Vector3))
            {
                return new Vector3(v[0], v[1], v[2]);
            }
            if (_type == typeof(Color))
            {
                return new Color(v[0], v[1], v[2], v[3]);
            }
            if (_type == typeof(Rect))
            {
                return new Rect(v[0], v[1], v[2], v[3]);
            }
            if (_type == typeof(int))
            {
                return (int)Math.Round(v[0]);
            }
            return Convert.ChangeType(v[0], _type);
        }
    }

    /// <summary>
    /// Robert Penner's ease equations, as HOTween names them, over a position from 0 to 1.
    /// </summary>
    internal static class Easing
    {
        private const float Back = 1.70158f;

        internal static float Evaluate(EaseType ease, float t)
        {
            switch (ease)
            {
                case EaseType.EaseInSine:
                    return 1 - (float)Math.Cos(t * Math.PI / 2);
                case EaseType.EaseOutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case EaseType.EaseInOutSine:
                    return (float)(1 - Math.Cos(t * Math.PI)) / 2;
                case EaseType.EaseInQuad:
                    return t * t;
                case EaseType.EaseOutQuad:
                    return t * (2 - t);
                case EaseType.EaseInOutQuad:
                    return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case EaseType.EaseOutCubic:
                    return (t - 1) * (t - 1) * (t - 1) + 1;
                case EaseType.EaseOutExpo:
                    return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case EaseType.EaseOutElastic:
                    return t <= 0 || t >= 1 ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3)) + 1;
                case EaseType.EaseInBack:
                    return t * t * ((Back + 1) * t - Back);
                case EaseType.EaseOutBack:
                    return (t - 1) * (t - 1) * ((Back + 1) * (t - 1) + Back) + 1;
                case EaseType.EaseInOutBack:
                    const float s = Back * 1.525f;
                    return t < 0.5f ? 2 * t * t * ((s + 1) * 2 * t - s)
                        : ((2 * t - 2) * (2 * t - 2) * ((s + 1) * (2 * t - 2) + s) + 2) / 2;
                case EaseType.EaseOutBounce:
                    if (t < 1 / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2 / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return t;
            }
        }
    }
}
