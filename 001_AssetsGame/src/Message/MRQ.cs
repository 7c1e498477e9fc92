/*
 * Request under code 831 with a single bool, H. Send ignores busy and always passes false, so no
 * loading display appears.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class MRQ : Request
    {
        [MessagePackMember(3)]
        public bool H { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 831;
            base.Send(false);
        }
    }
}
