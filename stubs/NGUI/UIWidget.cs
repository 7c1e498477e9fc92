// Stand-in for NGUI's UIRect and UIWidget: a widget keeps the values the game gives it (colour,
// alpha, size, depth, pivot); nothing is drawn (not NGUI's code).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    private Color _color = Color.white;
    private int _width = 100;
    private int _height = 100;
    private int _depth;
    private Pivot _pivot = Pivot.Center;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    // The alpha is the colour's alpha.
    public virtual float alpha
    {
        get { return _color.a; }
        set { _color.a = value; }
    }

    public int width
    {
        get { return _width; }
        set { _width = value; }
    }

    public int height
    {
        get { return _height; }
        set { _height = value; }
    }

    public int depth
    {
        get { return _depth; }
        set { _depth = value; }
    }

    public Pivot pivot
    {
        get { return _pivot; }
        set { _pivot = value; }
    }

    public Vector2 localSize
    {
        get { return new Vector2(_width, _height); }
    }

    public void SetDimensions(int w, int h)
    {
        _width = w;
        _height = h;
    }

    // Nothing is drawn, so there is nothing to snap, rebuild or resize.
    public virtual void MakePixelPerfect()
    {
    }

    public virtual void MarkAsChanged()
    {
    }

    public void ResizeCollider()
    {
    }
}
