/*
 * Sends six integer settings, Sell0 to Sell4 and Chat, as members 3 to 8 under code 741. All six
 * go out on every send, so a value that is not filled in is sent as 0.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class SaveSettingRQ : Request
    {
        [MessagePackMember(3)]
        public int Sell0 { get; set; }

        [MessagePackMember(4)]
        public int Sell1 { get; set; }

        [MessagePackMember(5)]
        public int Sell2 { get; set; }

        [MessagePackMember(6)]
        public int Sell3 { get; set; }

        [MessagePackMember(7)]
        public int Sell4 { get; set; }

        [MessagePackMember(8)]
        public int Chat { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 741;
            base.Send(busy);
        }
    }
}
