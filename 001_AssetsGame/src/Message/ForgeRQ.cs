/*
 * Request with no fields of its own that sends only the base credentials, under code 314.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class ForgeRQ : Request
    {
        public override void Send(bool busy = true)
        {
            Code = 314;
            base.Send(busy);
        }
    }
}
