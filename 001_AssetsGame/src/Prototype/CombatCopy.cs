/*
 * Holds a flat copy of one fighter's values as they stand when a fight starts, packed in MsgPack
 * index order 0 to 12. It repeats values that CombatUnit and Mercenary keep under other names,
 * such as Lv for Level, but it does not reference those types.
 */
using MsgPack.Serialization;

namespace Assets.Game.Prototype
{
    /// <summary>
    /// 战斗单位副本
    /// </summary>
    public class CombatCopy
    {
        /// <summary>
        /// 唯一标识
        /// </summary>
        [MessagePackMember(0)]
        public string Id { get; set; }

        /// <summary>
        /// 战斗索引，在战斗中的位置
        /// </summary>
        [MessagePackMember(1)]
        public int Idx { get; set; }

        [MessagePackMember(2)]
        public int Lv { get; set; }

        [MessagePackMember(3)]
        public string Name { get; set; }

        [MessagePackMember(4)]
        public int Hp { get; set; }

        [MessagePackMember(5)]
        public int HpMax { get; set; }

        [MessagePackMember(6)]
        public int Mp { get; set; }

        [MessagePackMember(7)]
        public int MpMax { get; set; }

        [MessagePackMember(8)]
        public int Spd { get; set; }

        [MessagePackMember(9)]
        public int Career { get; set; }

        [MessagePackMember(10)]
        public int Gender { get; set; }

        [MessagePackMember(11)]
        public int QualityGrade { get; set; }

        /// <summary>
        /// This flag is an int rather than a bool, like Mercenary.IsLastQuality, so it packs as an
        /// integer.
        /// </summary>
        [MessagePackMember(12)]
        public int IsLastQuality { get; set; }
    }
}
