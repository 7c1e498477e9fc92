/*
 * Declares the MsgPack members shared by every fighter type at indexes 0 to 8. Player and
 * Mercenary extend it starting at index 9, so subclasses must keep their numbers above 8 to avoid
 * colliding with these. CAMap and ESlotMap each pair an int key with a CA or an ESlot, which is
 * the entry form of a keyed collection.
 */
using System.Collections.Generic;
using MsgPack.Serialization;

namespace Assets.Game.Prototype
{
    /// <summary>
    /// 战斗单位
    /// </summary>
    public abstract class CombatUnit
    {
        /// <summary>
        /// uid 或者 Mercenary编程
        /// </summary>
        [MessagePackMember(0)]
        public string Id { get; set; }

        /// <summary>
        /// 出生
        /// </summary>
        [MessagePackMember(1)]
        public int Career { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        [MessagePackMember(2)]
        public int Gender { get; set; }

        /// <summary>
        /// 等级
        /// </summary>
        [MessagePackMember(3)]
        public int Level { get; set; }

        /// <summary>
        /// 名字
        /// </summary>
        [MessagePackMember(4)]
        public string Name { get; set; }

        /// <summary>
        /// 战力值
        /// </summary>
        [MessagePackMember(5)]
        public int Power { get; set; }

        /// <summary>
        /// 升级所需经验
        /// </summary>
        [MessagePackMember(6)]
        public int NextExp { get; set; }

        /// <summary>
        /// 属性
        /// </summary>
        [MessagePackMember(7)]
        public Dictionary<AID, CA> Attrs { get; set; }

        /// <summary>
        /// 装备
        /// </summary>
        [MessagePackMember(8)]
        public Dictionary<EQUIP_TYPE, ESlot> ESlots { get; set; }
    }

    /// <summary>
    /// Key is a plain int, whereas the Attrs dictionary above is keyed by AID.
    /// </summary>
    public class CAMap
    {
        [MessagePackMember(0)]
        public int Key { get; set; }

        [MessagePackMember(1)]
        public CA Value { get; set; }
    }

    /// <summary>
    /// This one is also keyed by int, while ESlots above uses EQUIP_TYPE keys.
    /// </summary>
    public class ESlotMap
    {
        [MessagePackMember(0)]
        public int Key { get; set; }

        [MessagePackMember(1)]
        public ESlot Value { get; set; }
    }
}
