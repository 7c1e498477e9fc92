/*
 * Request under code 651 with no fields of its own; only the base credentials are serialized.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class GetNoticeRQ : Request
    {
        public override void Send(bool busy = true)
        {
            Code = 651;
            base.Send(busy);
        }
    }
}
