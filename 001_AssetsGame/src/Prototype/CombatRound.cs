/*
 * One numbered round of a fight replay: Rid numbers the round and Turns lists each actor's actions
 * within it, all packed with MsgPack.
 */
using System.Collections.Generic;
using MsgPack.Serialization;

namespace Assets.Game.Prototype
{
    public class CombatRound
    {
        /// <summary>
        /// 战斗回合序列号
        /// </summary>
        [MessagePackMember(0)]
        public int Rid { get; set; }

        /// <summary>
        /// 每轮动态
        /// </summary>
        [MessagePackMember(1)]
        public List<CombatTurn> Turns { get; set; }
    }
}
