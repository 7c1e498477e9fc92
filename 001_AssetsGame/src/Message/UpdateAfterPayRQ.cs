/*
 * Request under code 701 carrying one PayId member, set through the one-argument constructor or
 * the property. If unset, it is sent as 0.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class UpdateAfterPayRQ : Request
    {
        public UpdateAfterPayRQ()
        {
        }

        public UpdateAfterPayRQ(int payId)
        {
            PayId = payId;
        }

        [MessagePackMember(3)]
        public int PayId { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 701;
            base.Send(busy);
        }
    }
}
