/*
 * Converts ints and shorts to and from big-endian byte arrays, most significant byte first, the
 * byte order the client uses for frame headers. For example, 0x01020304 becomes {1, 2, 3, 4}.
 */
namespace UNet.Core
{
    public static class Extension
    {
        public static byte[] IntToByteArray(this int i)
        {
            var bytesInt = new byte[4];
            bytesInt[3] = (byte) (0xFF & i);
            bytesInt[2] = (byte) ((0xFF00 & i) >> 8);
            bytesInt[1] = (byte) ((0xFF0000 & i) >> 16);
            // The long mask keeps bits 24 to 31 even for negative i, so the shift yields 0 to 255.
            bytesInt[0] = (byte) ((0xFF000000L & i) >> 24);

            return bytesInt;
        }

        public static byte[] ShortToByteArray(this short i)
        {
            var bytesInt = new byte[2];
            bytesInt[1] = (byte) (0xFF & i);
            bytesInt[0] = (byte) ((0xFF00 & i) >> 8);
            return bytesInt;
        }

        public static int ByteArrayToInt(this byte[] src)
        {
            // Any other length returns 0, which callers cannot tell apart from a real zero.
            if (src.Length != 4)
            {
                return 0;
            }

            var value = (src[3] & 0xFF) | ((src[2] & 0xFF) << 8) |
                        ((src[1] & 0xFF) << 16) | ((src[0] & 0xFF) << 24);
            return value;
        }

        public static short ByteArrayToShort(this byte[] src)
        {
            if (src.Length != 2)
            {
                return 0;
            }

            var value = (short) ((src[1] & 0xFF) | ((src[0] & 0xFF) << 8));
            return value;
        }
    }
}
