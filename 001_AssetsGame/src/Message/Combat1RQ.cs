/*
 * Combat request under code 301 with map, boss and player ids plus the IsQuick flag, as members 3
 * to 6. All four are sent every time, with unset ones as 0 or false.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class Combat1RQ : Request
    {
        //地图ID
        [MessagePackMember(3)]
        public int MapId { get; set; }

        //Boss ID
        [MessagePackMember(4)]
        public int BossId { get; set; }

        [MessagePackMember(5)]
        public int PlayerId { get; set; }

        [MessagePackMember(6)]
        public bool IsQuick { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 301;
            base.Send(busy);
        }
    }
}
