/*
 * Carries a fight's outcome as MsgPack data: the rewards gained, the round-by-round replay in
 * Rounds, and the two starting line-ups P1 and P2 as CombatCopy snapshots.
 */
using System.Collections.Generic;
using MsgPack.Serialization;

namespace Assets.Game.Prototype
{
	public class Combat1Result
	{
		[MessagePackMember(0)]
		public int Gold { get; set; }

		[MessagePackMember(1)]
		public int Exp { get; set; }

		[MessagePackMember(2)]
		public int Stone { get; set; }

		/// <summary>
		/// 每轮战斗回合
		/// </summary>
		[MessagePackMember(3)]
		public List<CombatRound> Rounds { get; set; }

		/// <summary>
		/// 战斗开始阵容1
		/// </summary>
		[MessagePackMember(4)]
		public List<CombatCopy> P1 { get; set; }

		/// <summary>
		/// 战斗开始阵容2
		/// </summary>
		[MessagePackMember(5)]
		public List<CombatCopy> P2 { get; set; }
	}
}
