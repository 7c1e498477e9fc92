/*
 * Sends Type and Count as members 3 and 4 under code 380. Count is sent as 0 if it is not set.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class RecruitRQ : Request
    {
        [MessagePackMember(3)]
        public int Type { get; set; }

        [MessagePackMember(4)]
        public int Count { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 380;
            base.Send(busy);
        }
    }
}
