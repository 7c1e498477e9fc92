/*
 * Request with no fields of its own under code 364, carrying only the base credentials.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class RefreshBuy1RQ : Request
    {
        public override void Send(bool busy = true)
        {
            Code = 364;
            base.Send(busy);
        }
    }
}
