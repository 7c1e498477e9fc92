// Stand-in for UnityEngine's Mathf: the two float helpers the game uses (not Unity's code).
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        public static float Ceil(float f)
        {
            return (float)Math.Ceiling(f);
        }

        /// <summary>Rounds to the nearest int, halves to even (as Math.Round).</summary>
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }
}
