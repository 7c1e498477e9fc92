/*
 * Holds two requests: one with no fields of its own under code 501, and GetGiftRQ under code 601,
 * which carries an integer Type that its constructor can set.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class NextGiftRQ : Request
    {
        public override void Send(bool busy = true)
        {
            Code = 501;
            base.Send(busy);
        }
    }

    public class GetGiftRQ : Request
    {
        /// <summary>
        /// Leaves Type at 0 unless it is assigned later.
        /// </summary>
        public GetGiftRQ()
        {
        }

        public GetGiftRQ(int type)
        {
            Type = type;
        }

        [MessagePackMember(3)]
        public int Type { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 601;
            base.Send(busy);
        }
    }
}
