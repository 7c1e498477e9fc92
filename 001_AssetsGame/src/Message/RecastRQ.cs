/*
 * Request under code 318 with integer Id and Type as members 3 and 4, following the three base
 * fields.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class RecastRQ : Request
    {
        [MessagePackMember(3)]
        public int Id { get; set; }

        [MessagePackMember(4)]
        public int Type { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 318;
            base.Send(busy);
        }
    }
}
