/*
 * Response carrying a Player in NewPlayer, a public field rather than a property.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    public class PlayerInfoUpdateRP : Response
    {
        [MessagePackMember(0)]
        public Player NewPlayer;
    }
}
