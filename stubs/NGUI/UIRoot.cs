// Stand-in for NGUI's UIRoot: each root is in UIRoot.list from its creation until it is destroyed,
// and keeps the design resolution in manualWidth/manualHeight (not NGUI's code).
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualWidth;
    public int manualHeight;

    public UIRoot()
    {
        list.Add(this);
    }

    // Called by the engine stand-in when the root is destroyed.
    private void OnDestroy()
    {
        list.Remove(this);
    }
}
