/*
 * Declares two forge responses. ForgeRP returns a reforge cost, the forged ESlot and a new Equip.
 * RefreshForgeRP returns a new Equip together with a refresh count and money.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    public class ForgeRP : Response
    {
        [MessagePackMember(0)]
        public int ReforgeCost { get; set; }

        [MessagePackMember(1)]
        public ESlot Forged { get; set; }

        [MessagePackMember(2)]
        public Equip NewForge { get; set; }
    }

    public class RefreshForgeRP : Response
    {
        [MessagePackMember(0)]
        public Equip NewForge { get; set; }

        [MessagePackMember(1)]
        public int Refresh { get; set; }

        [MessagePackMember(2)]
        public int Money { get; set; }
    }
}
