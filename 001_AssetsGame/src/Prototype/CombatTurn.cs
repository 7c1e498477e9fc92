using System.Collections.Generic;
using MsgPack.Serialization;

namespace Assets.Game.Prototype
{
    /// <summary>
    /// 一轮战斗的一次动作
    /// </summary>
    public class CombatTurn
    {
        /// <summary>
        /// 释放者索引
        /// </summary>
        [MessagePackMember(0)]
        public int Idx { get; set; }

        /// <summary>
        /// 释放者一次行为
        /// </summary>
        [MessagePackMember(1)]
        public List<CombatAct> Acts { get; set; }
    }
}
