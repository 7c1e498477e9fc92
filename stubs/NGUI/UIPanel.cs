// Stand-in for NGUI's UIPanel and UIDrawCall.Clipping: a panel keeps its depth and clip settings,
// and its width and height are those of its clip region (not NGUI's code).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        SoftClip
    }
}

public class UIPanel : UIRect
{
    private int _depth;
    private UIDrawCall.Clipping _clipping = UIDrawCall.Clipping.None;
    private Vector4 _clipRegion;
    private Vector2 _clipSoftness;

    public int depth
    {
        get { return _depth; }
        set { _depth = value; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return _clipping; }
        set { _clipping = value; }
    }

    // Centre x, centre y, width, height.
    public Vector4 baseClipRegion
    {
        get { return _clipRegion; }
        set { _clipRegion = value; }
    }

    public Vector2 clipSoftness
    {
        get { return _clipSoftness; }
        set { _clipSoftness = value; }
    }

    public float width
    {
        get { return _clipRegion.z; }
    }

    public float height
    {
        get { return _clipRegion.w; }
    }
}
