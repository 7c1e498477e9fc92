/*
 * Pvp response carrying a next time, a Combat1Result, a success int and the normal and VIP pvp
 * counts. The Result member has the same type Combat1RP uses, so both combat kinds share one
 * result shape.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    public class Pvp1RP : Response
    {
        [MessagePackMember(0)]
        public int NextSTime { get; set; }

        [MessagePackMember(1)]
        public Combat1Result Result { get; set; }

        [MessagePackMember(2)]
        public int Succ { get; set; }

        [MessagePackMember(3)]
        public int PvpCount { get; set; }

        [MessagePackMember(4)]
        public int VipPvpCount { get; set; }
    }




}
