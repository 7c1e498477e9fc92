/*
 * Request under code 340 with a string Id and an integer Type. The constructor presets Id to "0",
 * so an unset Id goes out as that string rather than null.
 */
using UnityEngine;
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class GetOpponentRQ : Request
    {
        public GetOpponentRQ()
        {
            Id = "0";
        }

        [MessagePackMember(3)]
        public string Id { get; set; }

        [MessagePackMember(4)]
        public int Type { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 340;
            base.Send(busy);
        }
    }
}
