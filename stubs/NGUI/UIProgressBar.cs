// Stand-in for NGUI's UIWidgetContainer, UIProgressBar and UISlider: a slider keeps its value
// (between 0 and 1), thumb and widgets (not NGUI's code).
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIProgressBar : UIWidgetContainer
{
    public Transform thumb;

    private float _value = 1f;
    private UIWidget _foreground;
    private UIWidget _background;

    public float value
    {
        get { return _value; }
        set { _value = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }

    public UIWidget foregroundWidget
    {
        get { return _foreground; }
        set { _foreground = value; }
    }

    public UIWidget backgroundWidget
    {
        get { return _background; }
        set { _background = value; }
    }
}

public class UISlider : UIProgressBar
{
}
