/*
 * Declares two MessagePack response shapes. The first holds begin, end and current long times. The
 * second mirrors the market gift response but adds an int Rmb at index 3, which pushes Descr to
 * index 4 instead of 3.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;
using System;

namespace Assets.Game.Message
{
    public class ActivityPayGiftRP : Response
    {
        [MessagePackMember(0)]
        public long Begintime { get; set; }
        [MessagePackMember(1)]
        public long Endtime { get; set; }
        [MessagePackMember(2)]
        public long Nowtime { get; set; }
    }

    public class ActivityPayGift2RP : Response
    {
        [MessagePackMember(0)]
        public int GiftNum { get; set; }
        [MessagePackMember(1)]
        public int Money { get; set; }
        [MessagePackMember(2)]
        public int Type { get; set; }
        [MessagePackMember(3)]
        public int Rmb { get; set; }
        [MessagePackMember(4)]
        public String Descr { get; set; }
    }
}
