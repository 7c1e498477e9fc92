/*
 * Sends Type, Id and Count as members 3 to 5 under code 366. Count is a plain int, and no quantity
 * bound is enforced here.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class GemProducingRQ : Request
    {
        [MessagePackMember(3)]
        public int Type { get; set; }

        [MessagePackMember(4)]
        public int Id { get; set; }

        [MessagePackMember(5)]
        public int Count { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 366;
            base.Send(busy);
        }
    }
}
