// Stand-in for NGUI's UIBasicSprite and UI2DSprite: a sprite widget that keeps its sprite, shader,
// border, type, fill and flip (not NGUI's code).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Filled
    }

    public enum FillDirection
    {
        Horizontal
    }

    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically
    }

    private Type _type = Type.Simple;
    private FillDirection _fillDirection = FillDirection.Horizontal;
    private float _fillAmount = 1f;
    private Flip _flip = Flip.Nothing;

    public virtual Type type
    {
        get { return _type; }
        set { _type = value; }
    }

    public FillDirection fillDirection
    {
        get { return _fillDirection; }
        set { _fillDirection = value; }
    }

    // A fill is a share of the sprite, kept between 0 and 1.
    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }

    public Flip flip
    {
        get { return _flip; }
        set { _flip = value; }
    }
}

public class UI2DSprite : UIBasicSprite
{
    private Sprite _sprite;
    private Shader _shader;
    private Vector4 _border;

    public Sprite sprite2D
    {
        get { return _sprite; }
        set { _sprite = value; }
    }

    public Shader shader
    {
        get { return _shader; }
        set { _shader = value; }
    }

    // Sliced-sprite border in pixels: left, bottom, right, top.
    public Vector4 border
    {
        get { return _border; }
        set { _border = value; }
    }
}
