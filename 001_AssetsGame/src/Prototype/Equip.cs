/*
 * Describes one piece of equipment as MsgPack data: its code, wearing slot, level limit,
 * enhancement and refining levels, score, main and secondary attributes, gem slots, set bonuses
 * and identity string. GetQColor derives a colour tier from how many secondary attributes the item
 * has. EquipScoreComparer uses that same count as its first sort key.
 */
using System.Collections.Generic;
using MsgPack.Serialization;
using Assets.Game.Util;

namespace Assets.Game.Prototype
{
    /// <summary>
    /// There is no constructor, so VA, Slots and SAttrs stay null until deserialization or other
    /// code sets them; the placeholder Equip in ESlot sets only Eid.
    /// </summary>
    public class Equip
    {
        /// <summary>
        /// 编码
        /// </summary>
        [MessagePackMember(0)]
        public int Eid { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        [MessagePackMember(1)]
        public string Name { get; set; }

        /// <summary>
        /// 装备部位
        /// </summary>
        [MessagePackMember(2)]
        public EQUIP_TYPE Type { get; set; }

        /// <summary>
        /// 佩戴等级限制
        /// </summary>
        [MessagePackMember(3)]
        public int Limit { get; set; }

        /// <summary>
        /// 强化等级
        /// </summary>
        [MessagePackMember(4)]
        public int Level { get; set; }

        /// <summary>
        /// 淬炼等级
        /// </summary>
        [MessagePackMember(5)]
        public int RLevel { get; set; }

        /// <summary>
        /// 装备评分
        /// </summary>
        [MessagePackMember(6)]
        public int Score { get; set; }

        /// <summary>
        /// 主属性
        /// </summary>
        [MessagePackMember(7)]
        public EA MA { get; set; }

        /// <summary>
        /// 副属性组
        /// </summary>
        [MessagePackMember(8)]
        public List<EA> VA { get; set; }

        /// <summary>
        /// 宝石槽
        /// </summary>
        [MessagePackMember(9)]
        public List<GSlot> Slots { get; set; }

        /// <summary>
        /// 套装属性
        /// </summary>
        [MessagePackMember(10)]
        public List<SA> SAttrs { get; set; }

        /// <summary>
        /// 稀一无二的标志
        /// </summary>
        [MessagePackMember(11)]
        public string Guid { get; set; }

        /// <summary>
        /// 强化折扣
        /// </summary>
        [MessagePackMember(12)]
        public int Discount { get; set; }

        [MessagePackMember(13)]
        public int MaxVA { get; set; }

        /// <summary>
        /// 是否最强
        /// </summary>
        [MessagePackMember(14)]
        public int IsBest { get; set; }

        /// <summary>
        /// Maps VA.Count to a tier: counts 1 to 4 give Q1 to Q4, and 0 or anything above 4 falls
        /// back to Q0. For example, three secondary attributes give Q3. VA must be set, since Count
        /// is read directly.
        /// </summary>
        public MColor GetQColor()
        {
            switch (VA.Count)
            {
                case 1:
                    return MColor.Q1;
                case 2:
                    return MColor.Q2;
                case 3:
                    return MColor.Q3;
                case 4:
                    return MColor.Q4;
            }
            return MColor.Q0;
        }
    }
}
