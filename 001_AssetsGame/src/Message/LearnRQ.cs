/*
 * Sends the Target string as member 3 under code 333, after the base token, account and session.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class LearnRQ : Request
    {
        [MessagePackMember(3)]
        public string Target { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 333;
            base.Send(busy);
        }
    }
}
