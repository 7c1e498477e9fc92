/*
 * Reforge response returning a reforge value, the list of reforged ESlot entries, gold and ReStone
 * values, and an Item list named Baoshi.
 */
using Assets.Game.Prototype;
using MsgPack.Serialization;
using System.Collections.Generic;

namespace Assets.Game.Message
{
    public class ReforgeRP : Response
    {
        [MessagePackMember(0)]
        public int ReforgeValue { get; set; }
        [MessagePackMember(1)]
        public List<ESlot> Reforged { get; set; }

        [MessagePackMember(2)]
        public int Gold { get; set; }

        [MessagePackMember(3)]
        public int ReStone { get; set; }

        /// <summary>
        /// Baoshi is a list of Item, separate from the ESlot list, and has no initializer.
        /// </summary>
        [MessagePackMember(4)]
        public List<Item> Baoshi { get; set; }
    }
}
