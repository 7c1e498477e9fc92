// Stand-in for EasyTouch's EasyTouch and Gesture: only the swipe-end event, raised by the player
// with RaiseSwipeEnd (not EasyTouch's code).
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    public delegate void SwipeEndHandler(Gesture gesture);

    public static event SwipeEndHandler On_SwipeEnd;

    // A swipe that has just ended, moving by swipeVector.
    public static void RaiseSwipeEnd(Vector2 swipeVector)
    {
        var handler = On_SwipeEnd;
        if (handler != null)
        {
            var gesture = new Gesture();
            gesture.swipeVector = swipeVector;
            handler(gesture);
        }
    }
}

public class Gesture
{
    public Vector2 swipeVector;
}
