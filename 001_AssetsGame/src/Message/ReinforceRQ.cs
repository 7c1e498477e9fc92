/*
 * Request under code 308 with one integer member, Id, placed at index 3 after the base fields.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class ReinforceRQ : Request
    {
        [MessagePackMember(3)]
        public int Id { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 308;
            base.Send(busy);
        }
    }
}
