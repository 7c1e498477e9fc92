// Stand-in for NGUI's UICamera: each camera is in UICamera.list from its creation until it is
// destroyed and keeps the event mask; Click delivers a tap on an object as the camera would let it
// through (not NGUI's code).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static List<UICamera> list = new List<UICamera>();

    // Every layer, until the game narrows it.
    public LayerMask eventReceiverMask = -1;

    public UICamera()
    {
        list.Add(this);
    }

    // Called by the engine stand-in when the camera is destroyed.
    private void OnDestroy()
    {
        list.Remove(this);
    }

    /// <summary>
    /// The layer that the event mask is checked against: a widget's is that of the panel that draws
    /// it (the nearest UIPanel above it), as NGUI moves a widget reparented under another panel
    /// onto that panel's layer.
    /// </summary>
    public static int EventLayer(GameObject go)
    {
        for (Transform t = go.transform; go.GetComponent<UIWidget>() != null && t != null; t = t.parent)
        {
            if (t.GetComponent<UIPanel>() != null)
            {
                return t.gameObject.layer;
            }
        }
        return go.layer;
    }

    /// <summary>
    /// Taps go: it must be active in the hierarchy, carry an enabled BoxCollider2D and be on a layer
    /// (EventLayer) in the first live camera's eventReceiverMask. Then every onClick delegate of its
    /// UIEventTrigger runs, then its UIEventListener's onClick. Otherwise returns false and why.
    /// </summary>
    public static bool Click(GameObject go, out string why)
    {
        if (go == null)
        {
            why = "the object is gone";
            return false;
        }
        if (!go.activeInHierarchy)
        {
            why = go.name + " is not active";
            return false;
        }
        var box = go.GetComponent<BoxCollider2D>();
        if (box == null)
        {
            why = go.name + " has no BoxCollider2D";
            return false;
        }
        if (!box.enabled)
        {
            why = go.name + "'s BoxCollider2D is disabled";
            return false;
        }
        UICamera camera = null;
        foreach (var c in list)
        {
            if (c != null)
            {
                camera = c;
                break;
            }
        }
        if (camera == null)
        {
            why = "there is no UICamera";
            return false;
        }
        int layer = EventLayer(go);
        if ((camera.eventReceiverMask.value & (1 << layer)) == 0)
        {
            why = go.name + "'s layer " + layer + " is not in the camera's event mask " + camera.eventReceiverMask.value;
            return false;
        }
        why = null;
        var trigger = go.GetComponent<UIEventTrigger>();
        if (trigger != null)
        {
            foreach (var d in new List<EventDelegate>(trigger.onClick))
            {
                if (d != null)
                {
                    d.Execute();
                }
            }
        }
        var listener = go.GetComponent<UIEventListener>();
        if (listener != null && listener.onClick != null)
        {
            listener.onClick(go);
        }
        return true;
    }
}
