/*
 * Request under code 691 with one member, InviteCode. The one-argument constructor sets it, while
 * the parameterless one leaves it null.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class GetInviteGiftRQ : Request
    {
        public GetInviteGiftRQ()
        {
        }

        public GetInviteGiftRQ(string code)
        {
            InviteCode = code;
        }

        [MessagePackMember(3)]
        public string InviteCode { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 691;
            base.Send(busy);
        }
    }
}
