/*
 * Sends code 316 with no payload beyond the token, account and session.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class RefreshForgeRQ : Request
    {
        public override void Send(bool busy = true)
        {
            Code = 316;
            base.Send(busy);
        }
    }
}
