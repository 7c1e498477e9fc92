// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions: the chained settings
// (SetDelay, SetLoops, SetEase, SetRecyclable, OnComplete, OnKill), Sequence building (Append,
// AppendInterval) and Kill (not DOTween's code).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        // -1 loops for ever; each loop restarts from the start value.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // Nothing is pooled here, so this changes nothing.
        public static T SetRecyclable<T>(this T t) where T : Tween
        {
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }
    }

    public static class TweenExtensions
    {
        // With complete, the tween first jumps to its end and runs OnComplete; OnKill runs either
        // way. A tween already killed or completed is left alone.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!t.active)
            {
                return;
            }
            if (complete)
            {
                t.GoToEnd();
                t.Finish();
                return;
            }
            t.DoKill();
        }
    }
}
