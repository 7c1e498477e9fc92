/*
 * Post-payment response carrying money, VIP level and pay id at indices 0 to 2, the same layout as
 * TestPayRP.
 */
using MsgPack.Serialization;
using Assets.Game.Prototype;

namespace Assets.Game.Message
{
    public class UpdateAfterPayRP:Response
    {
        [MessagePackMember(0)]
        public int Money { get; set; }
        [MessagePackMember(1)]
        public int VipLevel { get; set; }
        [MessagePackMember(2)]
        public int PayId { get; set; }
    }
}
