/*
 * Sends Vitality and Type as integer members 3 and 4 under code 817, after the base credentials.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class VitalityGiftRQ : Request
    {
        [MessagePackMember(3)]
        public int Vitality { get; set; }

        [MessagePackMember(4)]
        public int Type { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 817;
            base.Send(busy);
        }
    }
}
