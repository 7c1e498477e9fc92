// Stand-in for DOTween's DOTween class and its small types (Ease, LogBehaviour, IDOTweenInit,
// TweenCallback, DOGetter/DOSetter): tweens are created here and advanced by
// UnityEngine.FrameDriver.Tick (not DOTween's code).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutBack
    }

    public enum LogBehaviour
    {
        Default
    }

    public interface IDOTweenInit
    {
    }

    public static class DOTween
    {
        private class Settings : IDOTweenInit
        {
        }

        // The tweens being played, in creation order (tweens put in a Sequence are played by it).
        private static readonly List<Tween> Live = new List<Tween>();
        private static bool _hooked;

        // The arguments are accepted and ignored: every tween is played the same way.
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            Hook();
            return new Settings();
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var t = new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration,
                (a, b, f) => a + (b - a) * f);
            Add(t);
            return t;
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            var t = new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration,
                (a, b, f) => new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f));
            Add(t);
            return t;
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Add(s);
            return s;
        }

        internal static void Add(Tween t)
        {
            Hook();
            Live.Add(t);
        }

        internal static void Remove(Tween t)
        {
            Live.Remove(t);
        }

        private static void Hook()
        {
            if (!_hooked)
            {
                _hooked = true;
                FrameDriver.Tick += Update;
            }
        }

        // One frame: each live tween moves on by deltaTime; one whose target is gone is killed, and
        // one that reaches its end completes and is killed. A tween whose setter or callback throws
        // is logged and killed, and the others go on.
        private static void Update(float deltaTime)
        {
            foreach (var t in Live.ToArray())
            {
                if (!t.active)
                {
                    continue;
                }
                try
                {
                    if (t.TargetGone())
                    {
                        t.DoKill();
                    }
                    else if (t.Step(deltaTime))
                    {
                        t.Finish();
                    }
                }
                catch (Exception e)
                {
                    Debug.Log("DOTween: a tween failed and was killed: " + e);
                    t.DoKill();
                }
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<T>();

    public delegate void DOSetter<T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct ColorOptions
    {
    }

    // Options type of the Vector3 tweens the Transform shortcuts make.
    internal struct VectorOptions
    {
    }
}
