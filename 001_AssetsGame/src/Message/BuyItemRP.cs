/*
 * Response for a purchase that returns a string Id and an int BuyAll value.
 */
using MsgPack.Serialization;
using System;

namespace Assets.Game.Message
{
    public class BuyItemRP : Response
    {
        // ID
        [MessagePackMember(0)]
        public String Id { get; set; }

        [MessagePackMember(1)]
        public int BuyAll { get; set; }
    }
}
