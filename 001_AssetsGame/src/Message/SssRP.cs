/*
 * Declares two activity responses. One carries a TodayGet count. The other carries long begin, end
 * and current times in the same layout as the gift activity checks.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    public class GotoActivitySssRP : Response
    {
        [MessagePackMember(0)]
        public int TodayGet { get; set; }
    }
    public class CheckActivitySssRP : Response
    {
        [MessagePackMember(0)]
        public long Begintime { get; set; }
        [MessagePackMember(1)]
        public long Endtime { get; set; }
        [MessagePackMember(2)]
        public long Nowtime { get; set; }
    }
}
