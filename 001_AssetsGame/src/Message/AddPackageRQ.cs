/*
 * Request with no fields of its own: only the base token, account and session go out, under code
 * 731.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class AddPackageRQ : Request
    {
        public override void Send(bool busy = true)
        {
            Code = 731;
            base.Send(busy);
        }
    }
}
