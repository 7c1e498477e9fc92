/*
 * Request under code 411 whose only payload beyond the base credentials is the integer UseItem,
 * member 3.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class BossCountAddRQ : Request
    {
        [MessagePackMember(3)]
        public int UseItem { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 411;
            base.Send(busy);
        }
    }
}
