/*
 * Declares four numbered BigWheel response shapes on Response, all serialized by MessagePack
 * member index. They cover activity times, free and used counts with today's pay, a result code
 * with updated counts, and a use count followed by six R-prefixed ints.
 */
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    public class BigWheelRP1 : Response
    {
        /// <summary>
        /// These three times are strings, unlike the long time members in the other activity
        /// responses, so they can't be compared numerically without parsing.
        /// </summary>
        [MessagePackMember(0)]
        public string Begintime { get; set; }

        [MessagePackMember(1)]
        public string Endtime { get; set; }

        [MessagePackMember(2)]
        public string Nowtime { get; set; }
    }

    public class BigWheelRP2 : Response
    {
        [MessagePackMember(0)]
        public int FreeCount { get; set; }

        [MessagePackMember(1)]
        public int UseCount { get; set; }

        [MessagePackMember(2)]
        public int TodayPay { get; set; }
    }

    public class BigWheelRP3 : Response
    {
        /// <summary>
        /// Rcode comes first here, and FreeCount and UseCount follow at indices 1 and 2, not at the
        /// 0 and 1 they hold in BigWheelRP2.
        /// </summary>
        [MessagePackMember(0)]
        public int Rcode { get; set; }

        [MessagePackMember(1)]
        public int FreeCount { get; set; }

        [MessagePackMember(2)]
        public int UseCount { get; set; }
    }

    public class BigWheelRP4 : Response
    {
        [MessagePackMember(0)]
        public int UseCount { get; set; }

        /// <summary>
        /// R10 through R400 take indices 1 to 6 in the order written, after UseCount at 0, so
        /// inserting a member between them would shift every later index.
        /// </summary>
        [MessagePackMember(1)]
        public int R10 { get; set; }

        [MessagePackMember(2)]
        public int R40 { get; set; }

        [MessagePackMember(3)]
        public int R80 { get; set; }

        [MessagePackMember(4)]
        public int R150 { get; set; }

        [MessagePackMember(5)]
        public int R250 { get; set; }

        [MessagePackMember(6)]
        public int R400 { get; set; }

    }
}
