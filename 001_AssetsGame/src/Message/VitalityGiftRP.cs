/*
 * Response carrying a single VitalityGift at index 0.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    public class VitalityGiftRP:Response
    {
        [MessagePackMember(0)]
        public VitalityGift Vitality { get; set; }
    }
}
