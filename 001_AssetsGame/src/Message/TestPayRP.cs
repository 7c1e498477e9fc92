/*
 * Declares three responses. TestPayRP holds money, VIP level and a pay id, and the other two each
 * carry a single Succ int.
 */
using MsgPack.Serialization;
using Assets.Game.Prototype;

namespace Assets.Game.Message
{
    /// <summary>
    /// TestPayRP's three members match UpdateAfterPayRP in types and indices.
    /// </summary>
    public class TestPayRP:Response
    {
        [MessagePackMember(0)]
        public  int Money  { get; set; }
        [MessagePackMember(1)]
        public  int VipLevel  { get; set; }

        [MessagePackMember(2)]
        public int PayId { get; set; }
    }

    public class SaveGuideRP : Response
    {
        [MessagePackMember(0)]
        public int Succ { get; set; }
    }

    public class GetInviteGiftRP : Response
    {
        [MessagePackMember(0)]
        public int Succ { get; set; }
    }

}
