/*
 * Request under code 332 carrying a Target string and a Sacrifices list of strings as members 3
 * and 4. The list is serialized in order.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class InheritRQ : Request
    {
        [MessagePackMember(3)]
        public string Target { get; set; }

        [MessagePackMember(4)]
        public List<string> Sacrifices { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 332;
            base.Send(busy);
        }
    }
}
