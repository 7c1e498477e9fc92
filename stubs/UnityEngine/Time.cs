// Stand-in for UnityEngine's Time: the values the FrameDriver advances each frame (not Unity's code).
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Seconds the current frame stands for.</summary>
        public static float deltaTime { get; internal set; }

        /// <summary>Seconds since the start, in frame time.</summary>
        public static float time { get; internal set; }

        /// <summary>Seconds since the last level load, in frame time.</summary>
        public static float timeSinceLevelLoad { get; internal set; }
    }
}
