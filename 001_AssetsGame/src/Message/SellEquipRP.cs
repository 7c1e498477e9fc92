/*
 * Sell response carrying a gold value and two further ints, ReGold and ReStone, in that order.
 */
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    public class SellEquipRP : Response
    {
        [MessagePackMember(0)]
        public int Gold { get; set; }

        [MessagePackMember(1)]
        public int ReGold { get; set; }

        [MessagePackMember(2)]
        public int ReStone { get; set; }
    }
}
