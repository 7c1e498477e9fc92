using System;
using MsgPack.Serialization;

namespace Assets.Game.Util
{
    /// <summary>
    /// Packs requests and unpacks replies with MsgPack; each object is an array in the order of
    /// its MessagePackMember numbers.
    /// </summary>
    public static class SerializerHelper
    {
        /// <summary>
        /// Where a payload that can't be read is reported (GameRoot sets it to print).
        /// </summary>
        public static Action<object> Debug;

        public static byte[] Serialize(object obj)
        {
            var serializer = MessagePackSerializer.Get(obj.GetType());
            return serializer.PackSingleObject(obj);
        }

        /// <summary>
        /// Gives null (default) for bytes that can't be read as a T; callers check for it.
        /// </summary>
        public static T Deserialize<T>(this byte[] data)
        {
            try
            {
                var serializer = MessagePackSerializer.Get(typeof(T));
                return (T)serializer.UnpackSingleObject(data);
            }
            catch (Exception e)
            {
                if (Debug != null)
                {
                    Debug(typeof(T).Name + ": " + (e.InnerException ?? e).Message);
                }
                return default(T);
            }
        }
    }
}
