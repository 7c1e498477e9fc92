/*
 * Request under code 681 with Type and Step as members 3 and 4. The two-argument constructor fills
 * both, and the parameterless one leaves them at 0.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class SaveGuideRQ : Request
    {
        public SaveGuideRQ()
        {
        }

        public SaveGuideRQ(int type, int step)
        {
            Type = type;
            Step = step;
        }

        [MessagePackMember(3)]
        public int Type { get; set; }

        [MessagePackMember(4)]
        public int Step { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 681;
            base.Send(busy);
        }
    }
}
