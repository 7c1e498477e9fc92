/*
 * Request under code 310 whose payload is the integer list WillSell, member 3, serialized in list
 * order.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class SellEquipRQ : Request
    {
        //装备ID
        [MessagePackMember(3)]
        public List<int> WillSell { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 310;
            base.Send(busy);
        }
    }
}
