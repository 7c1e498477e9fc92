// Stand-in for DOTween's Tween, Tweener, TweenerCore and Sequence: a tween waits out its delay,
// reads its start value, then plays its loops, calling its setter each frame; OnComplete runs at the
// end of the last loop, OnKill when it is killed or completes (not DOTween's code).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float delay;
        internal int loops = 1;
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;
        // The Transform a shortcut drives: the tween is killed once it is destroyed.
        internal UnityEngine.Object target;
        // False once killed or completed.
        internal bool active = true;

        private float _delayPassed;
        private bool _started;
        private float _position;
        private int _loopsDone;

        // One loop, in seconds, without the delay.
        internal abstract float Duration { get; }

        // Reads the start value, when the delay is over.
        internal abstract void Startup();

        // Sets the value for a time within a loop (0 to Duration).
        internal abstract void Apply(float elapsed);

        internal bool TargetGone()
        {
            return (object)target != null && target == null;
        }

        // The delay and every loop (a negative loop count plays as one loop when measured).
        internal float FullDuration
        {
            get { return delay + Duration * (loops > 1 ? loops : 1); }
        }

        // Moves on by dt seconds; true once the last loop is done.
        internal bool Step(float dt)
        {
            if (_delayPassed < delay)
            {
                _delayPassed += dt;
                if (_delayPassed < delay)
                {
                    return false;
                }
                dt = _delayPassed - delay;
            }
            if (!_started)
            {
                _started = true;
                Startup();
            }
            _position += dt;
            var d = Duration;
            while (_position >= d)
            {
                _loopsDone++;
                if (d <= 0f || (loops >= 0 && _loopsDone >= loops))
                {
                    Apply(d);
                    return true;
                }
                _position -= d;
            }
            Apply(_position);
            return false;
        }

        // Jumps to the end of the last loop.
        internal virtual void GoToEnd()
        {
            if (!_started)
            {
                _started = true;
                Startup();
            }
            Apply(Duration);
        }

        // The end of the last loop: OnComplete, then the kill.
        internal void Finish()
        {
            if (!active)
            {
                return;
            }
            if (onComplete != null)
            {
                onComplete();
            }
            DoKill();
        }

        internal virtual void DoKill()
        {
            if (!active)
            {
                return;
            }
            active = false;
            DOTween.Remove(this);
            if (onKill != null)
            {
                onKill();
            }
        }

        internal float Eased(float f)
        {
            if (ease == Ease.OutBack)
            {
                const float s = 1.70158f;
                var u = f - 1f;
                return 1f + (s + 1f) * u * u * u + s * u * u;
            }
            return f;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public sealed class Sequence : Tween
    {
        private class Entry
        {
            public Tween tween;
            public float start;
            public float fed;
            public bool done;
        }

        private readonly List<Entry> _entries = new List<Entry>();
        private float _duration;

        internal Sequence()
        {
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        // The tween is taken out of the live list and played from the sequence's current end.
        internal void Add(Tween t)
        {
            DOTween.Remove(t);
            _entries.Add(new Entry { tween = t, start = _duration });
            _duration += t.FullDuration;
        }

        internal void AddInterval(float interval)
        {
            _duration += interval;
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float elapsed)
        {
            foreach (var e in _entries)
            {
                if (e.done)
                {
                    continue;
                }
                if (!e.tween.active || e.tween.TargetGone())
                {
                    e.done = true;
                    e.tween.DoKill();
                    continue;
                }
                var local = elapsed - e.start;
                if (local <= e.fed)
                {
                    continue;
                }
                var dt = local - e.fed;
                e.fed = local;
                if (e.tween.Step(dt))
                {
                    e.done = true;
                    e.tween.Finish();
                }
            }
            if (elapsed >= _duration)
            {
                foreach (var e in _entries)
                {
                    if (!e.done)
                    {
                        e.done = true;
                        if (e.tween.active && !e.tween.TargetGone())
                        {
                            e.tween.GoToEnd();
                            e.tween.Finish();
                        }
                    }
                }
            }
        }

        internal override void DoKill()
        {
            if (!active)
            {
                return;
            }
            foreach (var e in _entries)
            {
                e.done = true;
                e.tween.active = false;
            }
            base.DoKill();
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        private readonly DOGetter<T1> _getter;
        private readonly DOSetter<T1> _setter;
        private readonly T2 _endValue;
        private readonly float _duration;
        // The value at a share (0 to 1) of the way from the start to the end value.
        private readonly Func<T1, T2, float, T1> _evaluate;
        private T1 _startValue;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> evaluate)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _duration = duration;
            _evaluate = evaluate;
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        internal override void Startup()
        {
            _startValue = _getter();
        }

        internal override void Apply(float elapsed)
        {
            var f = _duration > 0f ? elapsed / _duration : 1f;
            if (f > 1f)
            {
                f = 1f;
            }
            _setter(_evaluate(_startValue, _endValue, Eased(f)));
        }
    }
}
