/*
 * Request under code 312 carrying an integer list, Ids, as member 3, serialized in list order.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class ReforgeRQ : Request
    {
        [MessagePackMember(3)]
        public List<int> Ids { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 312;
            base.Send(busy);
        }
    }
}
