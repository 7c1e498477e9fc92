/*
 * Describes an item stack as MsgPack data: id, name, description, type, price, count, identity
 * string and discount. ItemMap pairs an int key with an Item, which matches the key and value
 * types of Client.Items.
 */
using MsgPack.Serialization;

namespace Assets.Game.Prototype
{
    /// <summary>
    /// 道具
    /// </summary>
    public class Item
    {
        /// <summary>
        /// The int Id is the same type as the keys of Client.Items; Guid separately holds a string
        /// identifier for each item instance.
        /// </summary>
        [MessagePackMember(0)]
        public int Id { get; set; }

        /// <summary>
        /// 名字
        /// </summary>
        [MessagePackMember(1)]
        public string Name { get; set; }

        [MessagePackMember(2)]
        public string Desc { get; set; }

        [MessagePackMember(3)]
        public int PType { get; set; }

        [MessagePackMember(4)]
        public int Price { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [MessagePackMember(5)]
        public int Count { get; set; }

        /// <summary>
        /// Uid
        /// </summary>
        [MessagePackMember(6)]
        public string Guid { get; set; }

        /// <summary>
        /// 折扣
        /// </summary>
        [MessagePackMember(7)]
        public int Discount { get; set; }
    }

    public class ItemMap
    {
        [MessagePackMember(0)]
        public int Key { get; set; }

        [MessagePackMember(1)]
        public Item Value { get; set; }
    }
}
