/*
 * Response carrying boss counts, a VIP boss count, a purchased boss count and a money value,
 * packed in that index order.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    public class BossCountAddRP:Response
    {
        [MessagePackMember(0)]
        public int BossCount { get; set; }
        [MessagePackMember(1)]
        public int VipBossCount { get; set; }
        [MessagePackMember(2)]
        public int BossCountBuy { get; set; }
        [MessagePackMember(3)]
        public int Money { get; set; }

    }
}
