/*
 * Response carrying two int values, Money at index 0 and Gold at index 1.
 */
using MsgPack.Serialization;
using Assets.Game.Prototype;

namespace Assets.Game.Message
{
    public class YaoYaoRP:Response
    {
        [MessagePackMember(0)]
        public int Money{ get; set; }

        [MessagePackMember(1)]
        public int Gold { get; set; }
    }
}
