// Stand-in for NGUI's UIScrollView and UIDragScrollView: they keep their settings; nothing is
// dragged, so the content always sits where it was placed (not NGUI's code).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum DragEffect
    {
        MomentumAndSpring
    }

    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public bool disableDragIfFits;

    // The content is never scrolled away from its place, so there is nothing to put back.
    public void ResetPosition()
    {
    }
}

public class UIDragScrollView : MonoBehaviour
{
}
