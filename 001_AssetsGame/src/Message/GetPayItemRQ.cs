/*
 * Sends only the base credentials, under code 621, with no payload members.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class GetPayItemRQ : Request
    {
        public override void Send(bool busy = true)
        {
            Code = 621;
            base.Send(busy);
        }
    }
}
