// Stand-in for UnityEngine's Input: key presses come from FrameDriver.PressKey (not Unity's code).
namespace UnityEngine
{
    public static class Input
    {
        /// <summary>True during the frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return FrameDriver.IsKeyDown(key);
        }
    }
}
