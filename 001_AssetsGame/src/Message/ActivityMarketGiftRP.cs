/*
 * Declares two MessagePack response shapes based on Response. The first carries begin, end and
 * current times as long values. The second carries a gift count, money, a type and a description
 * string, and its member indices fix their packed order.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;
using System;

namespace Assets.Game.Message
{
    public class ActivityMarketGiftRP : Response
    {
        [MessagePackMember(0)]
        public long Begintime { get; set; }
        [MessagePackMember(1)]
        public long Endtime { get; set; }
        [MessagePackMember(2)]
        public long Nowtime { get; set; }
    }

    public class ActivityMarketGift2RP : Response
    {
        [MessagePackMember(0)]
        public int GiftNum { get; set; }
        [MessagePackMember(1)]
        public int Money { get; set; }
        [MessagePackMember(2)]
        public int Type { get; set; }
        [MessagePackMember(3)]
        public String Descr { get; set; }
    }
}
