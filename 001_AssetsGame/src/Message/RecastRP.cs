/*
 * Recast response returning the new ESlot together with updated gold and money values.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    public class RecastRP : Response
    {
        [MessagePackMember(0)]
        public ESlot NewESlot { get; set; }

        [MessagePackMember(1)]
        public int Gold { get; set; }

        [MessagePackMember(2)]
        public int Money { get; set; }

    }
}
