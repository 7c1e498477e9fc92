/*
 * Declares the opponent responses. They cover player and opponent OpponentVO data, a sorted
 * opponent list, an Item list for buying with its Hornor total, and a single buy result. A last
 * response returns money with a VIP pvp count.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;
using System.Collections.Generic;

namespace Assets.Game.Message
{
    public class GetOpponentRP : Response
    {
        /// <summary>
        /// MyInfo uses the same OpponentVO type as each entry in Opponents, so the player's own row
        /// and the opponents' rows share one shape.
        /// </summary>
        [MessagePackMember(0)]
        public OpponentVO MyInfo { get; set; }


        [MessagePackMember(1)]
        public List<OpponentVO> Opponents { get; set; }

    }
    public class GetOpponentSortRP : Response
    {
        [MessagePackMember(0)]
        public List<OpponentVO> Opponents { get; set; }

    }
    public class GetOpponentBuyRefreshRP : Response
    {
        [MessagePackMember(0)]
        public List<Item> Buys { get; set; }

        [MessagePackMember(1)]
        public int Hornor { get; set; }
    }

    public class GetOpponentBuyRP : Response
    {
        /// <summary>
        /// Hornor sits at index 0 here, before Id, whereas in GetOpponentBuyRefreshRP it follows
        /// the Buys list at index 1.
        /// </summary>
        [MessagePackMember(0)]
        public int Hornor { get; set; }
        [MessagePackMember(1)]
        public string Id { get; set; }
    }
    public class GetOpponentAddRP : Response
    {
        [MessagePackMember(0)]
        public int Money { get; set; }
        [MessagePackMember(1)]
        public int VipPvpCount { get; set; }
    }
}
