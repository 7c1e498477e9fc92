using MsgPack.Serialization;

namespace Assets.Game.Prototype
{
    /// <summary>
    /// 一次攻击行为,先攻击，后减血
    /// </summary>
    public class CombatAct
    {
        /// <summary>
        /// 释放者索引
        /// </summary>
        [MessagePackMember(0)]
        public int InvokerIdx { get; set; }

        /// <summary>
        /// 目标索引
        /// </summary>
        [MessagePackMember(1)]
        public int TarIdx { get; set; }

        /// <summary>
        /// 技能编号,一次只发一个状态 避免 加个对象不用该类
        /// </summary>
        [MessagePackMember(2)]
        public int SkillId { get; set; }

        /// <summary>
        /// 状态类型,1:普通;2:暴击;3:闪避;4:格挡;
        /// </summary>
        [MessagePackMember(3)]
        public int StateType { get; set; }

        /// <summary>
        /// 伤害值，闪避或者格挡发0
        /// </summary>
        [MessagePackMember(4)]
        public int Value { get; set; }
    }
}
