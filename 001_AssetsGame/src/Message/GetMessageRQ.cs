/*
 * Holds two requests: a fetch under code 631 with no fields of its own, and GetMessageRewardRQ
 * under code 641, which carries MsgId and Type.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class GetMessageRQ : Request
    {
        public override void Send(bool busy = true)
        {
            Code = 631;
            base.Send(busy);
        }
    }

    public class GetMessageRewardRQ : Request
    {
        public GetMessageRewardRQ()
        {
        }

        /// <summary>
        /// The parameters come as type and then msgId, the reverse of the member order, where MsgId
        /// is 3 and Type is 4.
        /// </summary>
        public GetMessageRewardRQ(int type, int msgId)
        {
            this.Type = type;
            MsgId = msgId;
        }

        [MessagePackMember(3)]
        public int MsgId { get; set; }

        [MessagePackMember(4)]
        public int Type { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 641;
            base.Send(busy);
        }
    }
}
