/*
 * Sends Type, MineId, Pid, ChestId and MineType as integer members 3 to 7 under code 833. Each
 * send carries all five, with unset ones as 0.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class MineRQ : Request
    {
        [MessagePackMember(3)]
        public int Type { get; set; }

        [MessagePackMember(4)]
        public int MineId { get; set; }

        [MessagePackMember(5)]
        public int Pid { get; set; }

        [MessagePackMember(6)]
        public int ChestId { get; set; }

        [MessagePackMember(7)]
        public int MineType { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 833;
            base.Send(busy);
        }
    }
}
