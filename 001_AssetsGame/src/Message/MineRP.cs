/*
 * Declares the mine responses and two plain data types, MineInfo and Miner, which have no base
 * class. The responses report counts, times, a mine id, booleans for a fight or order outcome, and
 * totals from mining. Mine3RP wraps a MineInfo, which maps int keys to Miner records, so Miner
 * data reaches the client only through that dictionary. Several responses pair a last-event time
 * with ServerTime in the same message.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;
using System;
using System.Collections.Generic;

namespace Assets.Game.Message
{
    public class MineRP : Response
    {
        [MessagePackMember(0)]
        public int MCount { get; set; }
        /// <summary>
        /// PNums is a list of ints with no initializer, so it is null until assigned.
        /// </summary>
        [MessagePackMember(1)]
        public List<int> PNums { get; set; }
        /// <summary>
        /// LastPKTime arrives together with ServerTime as longs, so an interval can be taken
        /// between two values from the same message.
        /// </summary>
        [MessagePackMember(2)]
        public long LastPKTime { get; set; }
        [MessagePackMember(3)]
        public long ServerTime { get; set; }
        [MessagePackMember(4)]
        public int TodayCount { get; set; }
        [MessagePackMember(5)]
        public int MineId { get; set; }
    }
    public class Mine2RP : Response
    {
        /// <summary>
        /// HasP is a bool at index 0, followed by chest and mining counts and a long
        /// LastMiningTime.
        /// </summary>
        [MessagePackMember(0)]
        public bool HasP { get; set; }
        [MessagePackMember(1)]
        public int ChestCount { get; set; }

        [MessagePackMember(2)]
        public int MiningCount { get; set; }

        /// <summary>
        /// LastMiningTime sits at index 3 and ServerTime at 4; both are long, matching the time
        /// members in MineRP.
        /// </summary>
        [MessagePackMember(3)]
        public long LastMiningTime { get; set; }

        [MessagePackMember(4)]
        public long ServerTime { get; set; }
    }
    public class Mine3RP : Response
    {
        [MessagePackMember(0)]
        public MineInfo MineInfo { get; set; }
    }

    /// <summary>
    /// MineInfo is not a Response; it is only reached through Mine3RP.MineInfo.
    /// </summary>
    public class MineInfo {
        /// <summary>
        /// The dictionary key is an int, and nothing shown ties that key to Miner.mineId or
        /// Miner.cid.
        /// </summary>
        [MessagePackMember(0)]
        public Dictionary<int, Miner> miners { get; set; }
    }
    /// <summary>
    /// Miner has fifteen lower-case members at indices 0 to 14; a new member fits at 15 without
    /// moving existing ones.
    /// </summary>
    public class Miner {
        [MessagePackMember(0)]
        public int cid { get; set; }
        [MessagePackMember(1)]
        public int level { get; set; }
        [MessagePackMember(2)]
        public int gold { get; set; }
        [MessagePackMember(3)]
        public string name { get; set; }
        [MessagePackMember(4)]
        public int mineCount { get; set; }
        [MessagePackMember(5)]
        public int mineType { get; set; }
        [MessagePackMember(6)]
        public int mineId { get; set; }
        [MessagePackMember(7)]
        public int miningCount { get; set; }
        [MessagePackMember(8)]
        public int chestCount { get; set; }
        /// <summary>
        /// lastMiningTime and lastOrderTime are the only long members in Miner; every other numeric
        /// member is an int.
        /// </summary>
        [MessagePackMember(9)]
        public long lastMiningTime { get; set; }
        [MessagePackMember(10)]
        public long lastOrderTime { get; set; }
        [MessagePackMember(11)]
        public int career { get; set; }
        [MessagePackMember(12)]
        public int gender { get; set; }
        [MessagePackMember(13)]
        public int power { get; set; }
        [MessagePackMember(14)]
        public string gangName { get; set; }
    }
    public class MineFightRP : Response
    {
        [MessagePackMember(0)]
        public bool Win { get; set; }
        /// <summary>
        /// type is lower-case and sits at index 1, after the bool Win.
        /// </summary>
        [MessagePackMember(1)]
        public int type { get; set; }
    }

    public class OrderMiningRP : Response
    {
        [MessagePackMember(0)]
        public bool OrderOk { get; set; }
    }
    public class TotalMiningRP : Response
    {
        /// <summary>
        /// TotalMiningRP reports a mining count, gold and chest totals, the mine id, a Type and a
        /// PkName string.
        /// </summary>
        [MessagePackMember(0)]
        public int MiningCount { get; set; }
        [MessagePackMember(1)]
        public int TotalGold { get; set; }
        [MessagePackMember(2)]
        public int TotalChest { get; set; }
        [MessagePackMember(3)]
        public int MineId { get; set; }
        [MessagePackMember(4)]
        public int Type { get; set; }
        [MessagePackMember(5)]
        public string PkName { get; set; }
    }
    public class Mine5RP : Response
    {
        [MessagePackMember(0)]
        public bool ClearOk { get; set; }
    }
    public class Mine4RP : Response
    {
        /// <summary>
        /// MineCount is at index 0 here and in Mine7RP, but Mine4RP pairs it with TodayCount while
        /// Mine7RP pairs it with AddChestCount.
        /// </summary>
        [MessagePackMember(0)]
        public int MineCount { get; set; }
        [MessagePackMember(1)]
        public int TodayCount { get; set; }
    }
    public class Mine6RP : Response
    {
        [MessagePackMember(0)]
        public bool Mok { get; set; }
    }
    public class Mine7RP : Response
    {
        [MessagePackMember(0)]
        public int MineCount { get; set; }
        [MessagePackMember(1)]
        public int AddChestCount { get; set; }

    }
}
