/*
 * Request sent under code 761, carrying Action, List, Id and Level as MessagePack members 3 to 6,
 * after the base token, account and session fields.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class ActivityRQ : Request
    {
        [MessagePackMember(3)]
        public int Action { get; set; }

        [MessagePackMember(4)]
        public int List { get; set; }

        [MessagePackMember(5)]
        public int Id { get; set; }

        [MessagePackMember(6)]
        public int Level { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 761;
            base.Send(busy);
        }
    }
}
