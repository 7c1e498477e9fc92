using MsgPack.Serialization;

namespace Assets.Game.Prototype
{
    /// <summary>
    /// Set attribute entry; ALv gives the number of set pieces needed before it applies.
    /// </summary>
    public class SA
    {
        /// <summary>
        /// 套装生效需装备数目
        /// </summary>
        [MessagePackMember(0)]
        public int ALv { get; set; }

        /// <summary>
        /// 属性编号
        /// </summary>
        [MessagePackMember(1)]
        public int Id { get; set; }

        /// <summary>
        /// 属性类型 1:确定值 2:范围值
        /// </summary>
        [MessagePackMember(2)]
        public int Type { get; set; }

        /// <summary>
        /// 属性值 值小于等于100 则为百之比
        /// </summary>
        [MessagePackMember(3)]
        public int Value { get; set; }
    }
}
