/*
 * Sends Type and Index as members 3 and 4 under code 826. Numbering starts at 3 because the base
 * class uses 0 to 2.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class BigWheelRQ : Request
    {
        [MessagePackMember(3)]
        public int Type { get; set; }
        [MessagePackMember(4)]
        public int Index { get; set; }
        public override void Send(bool busy = true)
        {
            Code = 826;
            base.Send(busy);
        }
    }
}
