/*
 * Base for replies. ErrorRp reads ErrorCode and Msg from MessagePack members 0 and 1.
 */
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    public abstract class Response
    {
        protected Response()
        {
        }
    }

    public class ErrorRp : Response
    {
        [MessagePackMember(0)]
        public int ErrorCode { get; set; }

        [MessagePackMember(1)]
        public string Msg { get; set; }
    }

}
