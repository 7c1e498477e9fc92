/*
 * Response carrying refreshed lists of Item, Equip and MarketItem, plus a money value.
 */
using MsgPack.Serialization;
using System.Collections.Generic;

namespace Assets.Game.Message
{
    public class RefreshBuy1RP : Response
    {
        /// <summary>
        /// Item and Equip are written as Prototype.Item and Prototype.Equip because this file has
        /// no using for that namespace; the partial name resolves through the enclosing Assets.Game
        /// namespace.
        /// </summary>
        [MessagePackMember(0)]
        public List<Prototype.Item> NewBuyItem1 { get; set; }

        [MessagePackMember(1)]
        public List<Prototype.Equip> NewBuyEquip1 { get; set; }

        /// <summary>
        /// MarketItem has no prefix, so it resolves from this namespace or an enclosing one.
        /// </summary>
        [MessagePackMember(2)]
        public List<MarketItem> NewBuy1 { get; set; }

        [MessagePackMember(3)]
        public int Money { get; set; }
    }
}
