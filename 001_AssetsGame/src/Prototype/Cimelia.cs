/*
 * Holds a treasure instance with its seals, score and attribute list. It derives its quality color
 * from the Res.Treasures entry for its CimId.
 */
using System.Collections.Generic;
using Assets.Game.Util;

namespace Assets.Game.Prototype
{
    using MsgPack.Serialization;

    public class Cimelia
    {
        [MessagePackMember(0)]
        public int Id { get; set; }

        [MessagePackMember(1)]
        public int CimId { get; set; }

        [MessagePackMember(2)]
        public int Cid { get; set; }

        [MessagePackMember(3)]
        public int Hid { get; set; }

        [MessagePackMember(4)]
        public List<CimeliaSeal> Seals { get; set; }

        [MessagePackMember(5)]
        public int Score { get; set; }

        [MessagePackMember(6)]
        public List<EA> VA { get; set; }

        public MColor GetQColor()
        {
            // Quality values 1 to 4 map to Q1 to Q4, and any other value, including 0 or anything
            // above 4, falls back to Q0. The lookup uses CimId, not Id.
            switch (Res.Treasures[CimId].quality)
            {
                case 1:
                    return MColor.Q1;
                case 2:
                    return MColor.Q2;
                case 3:
                    return MColor.Q3;
                case 4:
                    return MColor.Q4;
                default:
                    return MColor.Q0;
            }
        }
    }

    /// <summary>
    /// A seal carries a name, a list of CimIds, a single EA and an int quality, packed at indices 1
    /// to 4.
    /// </summary>
    public class CimeliaSeal
    {
        [MessagePackMember(0)]
        public int Id { get; set; }

        [MessagePackMember(1)]
        public string Name { get; set; }

        [MessagePackMember(2)]
        public List<int> CimIds { get; set; }

        [MessagePackMember(3)]
        public EA EA { get; set; }

        [MessagePackMember(4)]
        public int Quality { get; set; }
    }
}
