/*
 * Sends Action, Name, Notice, Id and Type as members 3 to 7 under code 781. Every member is
 * serialized on each send, so unset strings go out as null and unset integers as 0.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class GangRQ : Request
    {
        [MessagePackMember(3)]
        public int Action { get; set; }

        [MessagePackMember(4)]
        public string Name { get; set; }

        [MessagePackMember(5)]
        public string Notice { get; set; }

        [MessagePackMember(6)]
        public int Id { get; set; }

        [MessagePackMember(7)]
        public int Type { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 781;
            base.Send(busy);
        }
    }
}
