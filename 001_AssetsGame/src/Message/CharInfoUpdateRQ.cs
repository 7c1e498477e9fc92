/*
 * Sends the string Hid as member 3 under code 330. The base fields are read from GameRoot at send
 * time.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class CharInfoUpdateRQ : Request
    {
        [MessagePackMember(3)]
        public string Hid { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 330;
            base.Send(busy);
        }
    }
}
