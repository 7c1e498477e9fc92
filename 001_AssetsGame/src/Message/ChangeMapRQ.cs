/*
 * Sends the single MapId member under code 821, with the base credentials filled in by
 * Request.Send.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class ChangeMapRQ : Request
    {
        //地图ID
        [MessagePackMember(3)]
        public int MapId { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 821;
            base.Send(busy);
        }
    }
}
