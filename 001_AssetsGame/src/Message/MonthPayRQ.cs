/*
 * Request with no fields of its own under code 673, sending only the token, account and session.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class MonthPayRQ : Request
    {
        public override void Send(bool busy = true)
        {
            Code = 673;
            base.Send(busy);
        }
    }
}
