/*
 * Purchase request under code 322. The item id travels as a string and BuyAll as an integer, as
 * members 3 and 4 after the base fields.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class BuyItemRQ : Request
    {
        //装备ID
        [MessagePackMember(3)]
        public string Id { get; set; }

        //一键购买。0：不是，1：是
        [MessagePackMember(4)]
        public int BuyAll { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 322;
            base.Send(busy);
        }
    }
}
