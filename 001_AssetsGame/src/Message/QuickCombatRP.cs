/*
 * Declares IntegerMap, a plain int key and value pair with no base class, and QuickCombatRP.
 * QuickCombatRP reports time cost, totals, experience and gold, gained ESlot entries, two
 * int-to-int dictionaries, money before and changed, levels before and now, and a type.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;
using System;
using System.Collections.Generic;

namespace Assets.Game.Message
{
    /// <summary>
    /// IntegerMap isn't used by QuickCombatRP, whose Droped and Sold members are Dictionary&lt;int,
    /// int&gt; instead.
    /// </summary>
    public class IntegerMap
    {
        [MessagePackMember(0)]
        public int Key {get;set;}
        [MessagePackMember(1)]
        public int Value { get; set; }
    }

    public class QuickCombatRP : Response
    {
        [MessagePackMember(0)]
        public int TimeCost { get; set; }

        [MessagePackMember(1)]
        public int Total { get; set; }

        [MessagePackMember(2)]
        public int Win { get; set; }

        [MessagePackMember(3)]
        public int Exp { get; set; }
        [MessagePackMember(4)]
        public int Gold { get; set; }
        [MessagePackMember(5)]
        public List<ESlot> Gained { get; set; }
        /// <summary>
        /// Droped and Sold both map int to int and have no initializer, so either is null until
        /// set.
        /// </summary>
        [MessagePackMember(6)]
        public Dictionary<int, int> Droped { get; set; }
        [MessagePackMember(7)]
        public Dictionary<int, int> Sold { get; set; }
        [MessagePackMember(8)]
        public int Money { get; set; }
        /// <summary>
        /// MoneyChanged is sent next to Money, so the change doesn't have to be computed from a
        /// previous value.
        /// </summary>
        [MessagePackMember(9)]
        public int MoneyChanged { get; set; }
        /// <summary>
        /// BeforeLevel and NowLevel are both sent; for example, 12 and 13 mean one level was
        /// gained, and equal values mean none.
        /// </summary>
        [MessagePackMember(10)]
        public int BeforeLevel { get; set; }
        [MessagePackMember(11)]
        public int NowLevel { get; set; }
        [MessagePackMember(12)]
        public int Type { get; set; }
    }
}
