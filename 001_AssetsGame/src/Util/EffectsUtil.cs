/*
 * Extension methods that add DOTween scale animations to UI components. The click feedback briefly
 * grows or shrinks an element, and the open and close transitions move and scale it. Each method
 * returns the component, so calls can be chained.
 */
using UnityEngine;
using DG.Tweening;

namespace Assets.Game.Util
{
public static class EffectsUtil
{
    public static T AddBtnPunchScale<T>(this T mono)where T : MonoBehaviour
    {
        // A UIEventTrigger's onClick is used when one is present; otherwise the delegate goes
        // through AddTrigger. Each call adds another handler, so calling this twice punches twice
        // per click.
        UIEventTrigger trigger = mono.GetComponent<UIEventTrigger>();
        if (trigger != null)
        {
            trigger.onClick.Add(new EventDelegate(() =>
            {
                // No punch runs while localScale.x exceeds 1.1. A punch from scale 1 peaks at 1.1,
                // so this only blocks elements already scaled above that.
                if (mono.transform.localScale.x > 1.1f)
                {
                    return;
                }
                mono.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.8f, 1, 10f)
                    .OnKill(() =>
                    {
                        // OnKill runs on completion or kill. Unity's == null is true for destroyed
                        // objects, so a destroyed button is left alone; otherwise its scale snaps
                        // back to 1.
                        if (mono == null || mono.gameObject == null) return;
                        mono.transform.localScale = new Vector3(1, 1, 1);
                    });
            }));
        }
        else
        {
            mono.AddTrigger(new EventDelegate(() =>
            {
                if (mono.transform.localScale.x > 1.1f)
                {
                    return;
                }
                mono.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.8f, 1, 10f)
                    .OnKill(() =>
                    {
                        if (mono == null || mono.gameObject == null) return;
                        mono.transform.localScale = new Vector3(1, 1, 1);
                    });
            }));
        }
        return mono;
    }
    public static T BtnPunchScale<T>(this T mono) where T : MonoBehaviour
    {
        return mono.AddBtnPunchScale();
    }
    public static T DelBtnPunchScale<T>(this T mono) where T : MonoBehaviour
    {
        UIEventTrigger trigger = mono.GetComponent<UIEventTrigger>();
        if (trigger != null)
        {
            trigger.onClick.Add(new EventDelegate(() =>
            {
                // This mirrors the grow guard, because a shrinking punch from scale 1 bottoms out
                // at 0.9.
                if (mono.transform.localScale.x < 0.9f)
                {
                    return;
                }
                mono.transform.DOPunchScale(new Vector3(-0.1f, -0.1f, -0.1f), 0.8f, 1, 10f)
                     .OnKill(() =>
                     {
                         if (mono == null || mono.gameObject == null) return;
                         mono.transform.localScale = new Vector3(1, 1, 1);
                     });

            }));
        }
        else
        {
            mono.AddTrigger(new EventDelegate(() =>
            {
                if (mono.transform.localScale.x < 0.9f)
                {
                    return;
                }
                mono.transform.DOPunchScale(new Vector3(-0.1f, -0.1f, -0.1f), 0.8f, 1, 10f)
                             .OnKill(() =>
                             {
                                 if (mono == null || mono.gameObject == null) return;
                                 mono.transform.localScale = new Vector3(1, 1, 1);
                             });
            }));
        }
        return mono;

    }
    public static T AddShowEffect<T>(this T mono, Vector2 fromPosition) where T : MonoBehaviour
    {
        // The Vector2 sets z to 0. The element then moves from there to the world origin while
        // growing from scale 0 to 1, both over 0.4 seconds.
        mono.gameObject.transform.position = fromPosition;
        mono.gameObject.transform.localScale = new Vector3(0,0,0);
        mono.gameObject.transform.DOMove(new Vector3(0, 0, 0), 0.4f);
        mono.gameObject.transform.DOScale(new Vector3(1,1,1),0.4f);
        return mono;
    }
    public static T AddCloseEffect<T>(this T mono, Vector2 toPosition) where T : MonoBehaviour
    {
        mono.gameObject.transform.DOMove(toPosition, 0.4f);
        mono.gameObject.transform.DOScale(new Vector3(0, 0, 0), 0.4f)
            .OnComplete(() =>
            {
                // The element is hidden only after the 0.4-second shrink finishes. Its scale stays
                // 0, and AddShowEffect resets it when the element is shown again.
                mono.gameObject.SetActive(false);
            });
            
        return mono;
    }
}
}
