using MsgPack.Serialization;

namespace Assets.Game.Prototype
{
    /// <summary>
    /// Equipment attribute entry that shares its Id, Type and Value layout with SA minus ALv.
    /// </summary>
    public class EA
    {
        /// <summary>
        /// 属性编号
        /// </summary>
        [MessagePackMember(0)]
        public int Id { get; set; }

        /// <summary>
        /// 属性类型 1:确定值 2:范围值
        /// </summary>
        [MessagePackMember(1)]
        public int Type { get; set; }

        /// <summary>
        /// 属性值 值小于等于100 则为百之比
        /// </summary>
        [MessagePackMember(2)]
        public int Value { get; set; }
    }
}
