/*
 * Request under code 305 carrying two integer equipment ids, Id1 and Id2, as members 3 and 4. Send
 * adds the base credentials.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class ChangeEquipRQ : Request
    {
        //装备ID
        [MessagePackMember(3)]
        public int Id1 { get; set; }

        // 装备ID
        [MessagePackMember(4)]
        public int Id2 { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 305;
            base.Send(busy);
        }
    }
}
