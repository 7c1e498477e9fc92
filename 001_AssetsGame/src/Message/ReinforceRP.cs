/*
 * Reinforce response returning the reinforced ESlot, a success int, and updated money and stone
 * values.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    public class ReinforceRP : Response
    {
        [MessagePackMember(0)]
        public ESlot Reinforced { get; set; }
        [MessagePackMember(1)]
        public int Succ { get; set; }
        [MessagePackMember(2)]
        public int Money { get; set; }
        [MessagePackMember(3)]
        public int Stone { get; set; }
    }
}
