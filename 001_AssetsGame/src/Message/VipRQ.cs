/*
 * Request under code 814 with Action and Level as members 3 and 4. The two-argument constructor
 * takes them in that order, and the parameterless one leaves both at 0.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class VipRQ : Request
    {
        public VipRQ()
        {
        }

        public VipRQ(int action, int level)
        {
            Action = action;
            Level = level;
        }

        [MessagePackMember(3)]
        public int Action { get; set; }

        [MessagePackMember(4)]
        public int Level { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 814;
            base.Send(busy);
        }
    }
}
