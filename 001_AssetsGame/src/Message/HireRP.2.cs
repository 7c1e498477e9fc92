/*
 * Declares the recruit, company, mercenary update, item gain and gem insert responses. RecruitRP
 * returns new Mercenary entries along with long remaining values and several ints. GetItemRP
 * bundles Item and ESlot lists with currency-like totals and a show flag. The other three each
 * carry one or two members.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;
using System;
using System.Collections.Generic;

namespace Assets.Game.Message
{
    public class RecruitRP : Response
    {
        [MessagePackMember(0)]
        public List<Mercenary> Mers { get; set; }

        [MessagePackMember(1)]
        public int Type { get; set; }

        /// <summary>
        /// R10Left, R100Left and R10000Left are long values at indices 2 to 4, the same types and
        /// positions they have in LoginRP.
        /// </summary>
        [MessagePackMember(2)]
        public long R10Left { get; set; }

        [MessagePackMember(3)]
        public long R100Left { get; set; }

        [MessagePackMember(4)]
        public long R10000Left { get; set; }

        [MessagePackMember(5)]
        public int Free10 { get; set; }

        [MessagePackMember(6)]
        public int Money { get; set; }

        /// <summary>
        /// F10000 is at index 7 here but at index 6 in LoginRP, because Money takes index 6 in this
        /// message, so the two can't share one reader by position.
        /// </summary>
        [MessagePackMember(7)]
        public int F10000 { get; set; }

        [MessagePackMember(8)]
        public int Ptg { get; set; }
    }

    public class SetCompanyRP : Response
    {
        /// <summary>
        /// AorB is an int at index 0, paired with a string Id at index 1.
        /// </summary>
        [MessagePackMember(0)]
        public int AorB { get; set; }

        [MessagePackMember(1)]
        public String Id { get; set; }
    }

    public class MerInfoUpdateRP : Response
    {
        [MessagePackMember(0)]
        public Mercenary NewMer { get; set; }

        [MessagePackMember(1)]
        public int Gold { get; set; }
    }

    public class GetItemRP : Response
    {
        /// <summary>
        /// Items and Equips are separate lists of Item and ESlot, so one response can report plain
        /// items and equipment slots together.
        /// </summary>
        [MessagePackMember(0)]
        public List<Item> Items { get; set; }

        [MessagePackMember(1)]
        public int Type { get; set; }

        [MessagePackMember(2)]
        public List<ESlot> Equips { get; set; }

        [MessagePackMember(3)]
        public int Money { get; set; }

        [MessagePackMember(4)]
        public int Gold { get; set; }

        [MessagePackMember(5)]
        public int Honor { get; set; }

        [MessagePackMember(6)]
        public int Popularity { get; set; }

        [MessagePackMember(7)]
        public int GangValue { get; set; }
        [MessagePackMember(8)]
        public int ReforgeValue { get; set; }
        /// <summary>
        /// show is the only lower-case member in this class and the only bool, at the last index 9.
        /// </summary>
        [MessagePackMember(9)]
        public bool show { get; set; }
    }

    public class GemInsertRP : Response
    {
        [MessagePackMember(0)]
        public ESlot NewESlot { get; set; }
    }

}
