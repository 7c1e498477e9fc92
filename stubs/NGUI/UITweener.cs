// Stand-in for NGUI's UITweener and TweenRotation: turns the transform from `from` to `to` (Euler
// angles) over `duration` seconds, once (stopping at `to`) or over and over (not NGUI's code).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop
    }

    public Style style = Style.Once;
    public float duration = 1f;
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    // How far through the turn it is, 0 to 1.
    private float _factor;

    // Called by the engine stand-in each frame while the object is active.
    private void Update()
    {
        _factor += duration > 0f ? Time.deltaTime / duration : 1f;
        if (_factor >= 1f)
        {
            if (style == Style.Loop)
            {
                _factor -= (float)System.Math.Floor(_factor);
            }
            else
            {
                _factor = 1f;
            }
        }
        transform.localEulerAngles = new Vector3(
            from.x + (to.x - from.x) * _factor,
            from.y + (to.y - from.y) * _factor,
            from.z + (to.z - from.z) * _factor);
    }
}
