using System;
using UnityEngine;

namespace Assets.Game.Component
{
    public abstract class JXComponent : MonoBehaviour
    {
        public abstract void Initialize();

        /// <summary>
        /// timeStamp is in milliseconds since 1970; one millisecond is 10000 ticks. The local-time
        /// shift is applied to the resulting instant after the offset is added.
        /// </summary>
        public DateTime GetTime(long timeStamp)
        {
            DateTime dateTimeStart = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            long lTime = timeStamp * 10000;
            System.TimeSpan toNow = new TimeSpan(lTime);
            return TimeZone.CurrentTimeZone.ToLocalTime(dateTimeStart.Add(toNow));
        }
    }
}
