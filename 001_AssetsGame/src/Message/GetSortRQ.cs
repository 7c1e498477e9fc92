/*
 * Request with no fields of its own, sent under code 711 with the base credentials only.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class GetSortRQ : Request
    {
        public override void Send(bool busy = true)
        {
            Code = 711;
            base.Send(busy);
        }
    }
}
