/*
 * Callback types for debug text and for message payload handlers.
 */
namespace UNet.Core
{
    public delegate void DebugDelegate(string info);

    public delegate void MsgDelegate(byte[] data);
}
