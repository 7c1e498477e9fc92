/*
 * Sends code 846 with Type, CimId, SealId, CostCimId, a RecastIds list, a BuyId string, Iid and
 * NewCimId. Member indices run 3 to 7 and then 9 to 11, leaving 8 unused. Members left unset go
 * out at their defaults, which is 0 for the integers.
 */
using System.Collections.Generic;

namespace Assets.Game.Message
{
    public class CimeliaRQ : Request
    {
        [MsgPack.Serialization.MessagePackMember(3)]
        public int Type { get; set; }

        [MsgPack.Serialization.MessagePackMember(4)]
        public int CimId { get; set; }

        [MsgPack.Serialization.MessagePackMember(5)]
        public int SealId { get; set; }

        [MsgPack.Serialization.MessagePackMember(6)]
        public int CostCimId { get; set; }

        [MsgPack.Serialization.MessagePackMember(7)]
        public List<int> RecastIds { get; set; }

        [MsgPack.Serialization.MessagePackMember(9)]
        public string BuyId { get; set; }

        [MsgPack.Serialization.MessagePackMember(10)]
        public int Iid { get; set; }

        [MsgPack.Serialization.MessagePackMember(11)]
        public int NewCimId { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 846;
            base.Send(busy);
        }
    }
}
