/*
 * Request under code 751 whose payload beyond the credentials is the Sign string, member 3.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class ChangeSignRQ : Request
    {
        [MessagePackMember(3)]
        public string Sign { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 751;
            base.Send(busy);
        }
    }
}
