// Stand-in for NGUI's UILabel and NGUIText.Alignment: a text widget that keeps its text (NGUI
// colour tags included), font, size and layout settings; nothing is measured or drawn (not NGUI's
// code).
using UnityEngine;

public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right
    }
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8
    }

    public enum Overflow
    {
        ClampContent,
        ResizeFreely,
        ResizeHeight
    }

    private string _text = string.Empty;
    private Font _font;
    private int _fontSize = 16;
    private FontStyle _fontStyle;
    private NGUIText.Alignment _alignment = NGUIText.Alignment.Automatic;
    private Overflow _overflow = Overflow.ClampContent;
    private Effect _effect = Effect.None;
    private int _spacingX;
    private int _spacingY;
    private int _maxLineCount;

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }

    // Bitmap fonts are stood in for by a Font named after them.
    public Font trueTypeFont
    {
        get { return _font; }
        set { _font = value; }
    }

    public int fontSize
    {
        get { return _fontSize; }
        set { _fontSize = value; }
    }

    public FontStyle fontStyle
    {
        get { return _fontStyle; }
        set { _fontStyle = value; }
    }

    public NGUIText.Alignment alignment
    {
        get { return _alignment; }
        set { _alignment = value; }
    }

    public Overflow overflowMethod
    {
        get { return _overflow; }
        set { _overflow = value; }
    }

    public Effect effectStyle
    {
        get { return _effect; }
        set { _effect = value; }
    }

    public int spacingX
    {
        get { return _spacingX; }
        set { _spacingX = value; }
    }

    public int spacingY
    {
        get { return _spacingY; }
        set { _spacingY = value; }
    }

    public int maxLineCount
    {
        get { return _maxLineCount; }
        set { _maxLineCount = value; }
    }
}
