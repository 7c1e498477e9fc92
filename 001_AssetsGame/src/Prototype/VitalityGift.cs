/*
 * Holds a daily activity tally as MsgPack data: an overall Vitality value at index 0, one counter
 * per tracked activity at indexes 1 to 14, and five int fields G10 to G150 at indexes 15 to 19.
 * Several counter names echo Player members such as BossCount and PvpCount, but they are separate
 * values with their own indexes.
 */
using MsgPack.Serialization;

namespace Assets.Game.Prototype
{
    /// <summary>
    /// There are no methods and no initializers, so every member is 0 until deserialization or code
    /// sets it.
    /// </summary>
    public class VitalityGift
    {
        [MessagePackMember(0)]
        public int Vitality { get; set; }

        [MessagePackMember(1)]
        public int LoginCount { get; set; }

        [MessagePackMember(2)]
        public int GangSignCount { get; set; }

        [MessagePackMember(3)]
        public int QuickCombatCount { get; set; }

        [MessagePackMember(4)]
        public int BossCount { get; set; }

        [MessagePackMember(5)]
        public int ForgeCount { get; set; }

        [MessagePackMember(6)]
        public int ReinforceCount { get; set; }

        [MessagePackMember(7)]
        public int RecastCount { get; set; }

        [MessagePackMember(8)]
        public int YaoyaoCount { get; set; }

        [MessagePackMember(9)]
        public int PvpCount { get; set; }

        [MessagePackMember(10)]
        public int MarketCount { get; set; }

        [MessagePackMember(11)]
        public int ChatCount { get; set; }

        [MessagePackMember(12)]
        public int InsertCount { get; set; }

        [MessagePackMember(13)]
        public int ReforgeCount { get; set; }

        [MessagePackMember(14)]
        public int RecruitCount { get; set; }

        [MessagePackMember(15)]
        public int G10 { get; set; }

        [MessagePackMember(16)]
        public int G30 { get; set; }

        [MessagePackMember(17)]
        public int G60 { get; set; }

        [MessagePackMember(18)]
        public int G100 { get; set; }

        [MessagePackMember(19)]
        public int G150 { get; set; }
    }
}
