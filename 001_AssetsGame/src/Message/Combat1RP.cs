/*
 * Describes one combat response, packed with fifteen members at indices 0 to 14. It carries
 * averages for count, time, gold and experience, win rate, sold count and next time. It also
 * carries the map id, a dropped ESlot, a Combat1Result and the boss counts, followed by success,
 * boss and quick flags.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    public class Combat1RP : Response
    {
        [MessagePackMember(0)]
        public int AvgCount { get; set; }
        [MessagePackMember(1)]
        public int AvgTime { get; set; }
        [MessagePackMember(2)]
        public int AvgGold { get; set; }
        [MessagePackMember(3)]
        public int AvgExp { get; set; }
        [MessagePackMember(4)]
        public int WinRate { get; set; }
        [MessagePackMember(5)]
        public int Sold { get; set; }
        [MessagePackMember(6)]
        public int NextSTime { get; set; }
        [MessagePackMember(7)]
        public int MapId { get; set; }
        [MessagePackMember(8)]
        public ESlot DropEquip { get; set; }
        [MessagePackMember(9)]
        public Combat1Result Result { get; set; }
        [MessagePackMember(10)]
        public int BossCount { get; set; }
        [MessagePackMember(11)]
        public int VipBossCount { get; set; }
        [MessagePackMember(12)]
        public int Succ { get; set; }
        /// <summary>
        /// IsBoss is packed as an int while IsQuick at the next index is a bool, so the two flags
        /// have different wire types and can't be handled the same way.
        /// </summary>
        [MessagePackMember(13)]
        public int IsBoss { get; set; }
        [MessagePackMember(14)]
        public bool IsQuick { get; set; }
    }
}
