/*
 * Request under code 362 with three integer ids, Id, GId and SId, as members 3 to 5 after the base
 * token, account and session.
 */
using Assets.Game;
using Assets.Game.Util;
using MsgPack.Serialization;
using UNet.Core;

namespace Assets.Game.Message
{
    public class GemInsertRQ : Request
    {
        [MessagePackMember(3)]
        public int Id { get; set; }

        [MessagePackMember(4)]
        public int GId { get; set; }

        [MessagePackMember(5)]
        public int SId { get; set; }

        public override void Send(bool busy = true)
        {
            Code = 362;
            base.Send(busy);
        }
    }
}
