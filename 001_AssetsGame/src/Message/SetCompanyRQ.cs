/*
 * Sends the integer AorB and two string ids, Id and OldId, as members 3 to 5 under code 390.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class SetCompanyRQ : Request
    {
        [MessagePackMember(3)]
        public int AorB { get; set; }

        [MessagePackMember(4)]
        public string Id { get; set; }

        [MessagePackMember(5)]
        public string OldId { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 390;
            base.Send(busy);
        }
    }
}
