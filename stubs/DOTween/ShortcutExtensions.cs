// Stand-in for DOTween's Transform shortcuts (DOMove, DOScale, DOLocalMoveX/Y, DOPunchScale,
// DOPunchPosition): tweens on a Transform that die with it (not DOTween's code).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, x => target.position = x, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, x => target.localScale = x, endValue, duration, Lerp);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.x, x =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(x, p.y, p.z);
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.y, y =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration);
        }

        // Shakes the scale by up to punch, dying down to the start scale at the end (elasticity is
        // not modelled).
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Vector(target, () => target.localScale, x => target.localScale = x, punch, duration, Punch(vibrato));
        }

        // Shakes the local position by up to punch, dying down to the start position at the end.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, x => target.localPosition = x, punch, duration, Punch(vibrato));
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float f)
        {
            return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
        }

        // start + punch * a sine of `vibrato` half-waves that shrinks to nothing at the end.
        private static Func<Vector3, Vector3, float, Vector3> Punch(int vibrato)
        {
            var waves = vibrato > 0 ? vibrato : 1;
            return (start, punch, f) =>
            {
                var k = (float)(Math.Sin(f * Math.PI * waves) * (1.0 - f));
                return new Vector3(start.x + punch.x * k, start.y + punch.y * k, start.z + punch.z * k);
            };
        }

        private static Tweener Vector(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, Func<Vector3, Vector3, float, Vector3> evaluate)
        {
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, evaluate);
            t.target = target;
            DOTween.Add(t);
            return t;
        }

        private static Tweener Float(Transform target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var t = new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f);
            t.target = target;
            DOTween.Add(t);
            return t;
        }
    }
}
