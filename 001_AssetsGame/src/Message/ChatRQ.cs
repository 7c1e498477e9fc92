/*
 * Sends the Content string under code 360. Request.Send copies the session, token and account just
 * before serializing.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class ChatRQ : Request
    {
        [MessagePackMember(3)]
        public string Content { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 360;
            base.Send(busy);
        }
    }
}
