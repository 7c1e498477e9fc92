/*
 * Response carrying a single int map id at index 0.
 */
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    public class ChangeMapRP : Response
    {
        [MessagePackMember(0)]
        public int MapId { get; set; }
    }
}
