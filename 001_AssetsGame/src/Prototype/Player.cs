using MsgPack.Serialization;
using System.Collections.Generic;

namespace Assets.Game.Prototype
{
	/// <summary>
	/// 玩家
	/// </summary>
	public class Player : CombatUnit
	{
		/// <summary>
		/// 等级经验
		/// </summary>
		[MessagePackMember(9)]
		public long Exp { get; set; }

		/// <summary>
		/// 官阶
		/// </summary>
		[MessagePackMember(10)]
		public int Rank { get; set; }

		/// <summary>
		/// 普通 雇佣兵，6z个位置
		/// </summary>
		[MessagePackMember(11)]
		public List<int> NormalSeq { get; set; }

		/// <summary>
		/// 头领雇佣兵列表，1个位置
		/// </summary>
		[MessagePackMember(12)]
		public List<int> BossSeq { get; set; }

        /// <summary>
        /// PVP雇佣兵列表，6z个位置
        /// </summary>
        [MessagePackMember(13)]
        public List<int> PvpSeq { get; set; }

		/// <summary>
		/// 今日已挑战BOSS次数
		/// </summary>
		[MessagePackMember(14)]
		public int BossCount { get; set; }

		/// <summary>
		/// VIP 免费 BOSS次数
		/// </summary>
		[MessagePackMember(15)]
		public int VipBossCount { get; set; }

		/// <summary>
		/// 今日购买BOSS次数
		/// </summary>
		[MessagePackMember(16)]
		public int BossCountBuy { get; set; }

		/// <summary>
		/// 商城下次可刷新
		/// </summary>
		[MessagePackMember(17)]
		public int Buy1Refresh { get; set; }

		/// <summary>
		/// 用户VIP等级
		/// </summary>
		[MessagePackMember(18)]
		public int VipLevel { get; set; }

		/// <summary>
		/// 购买商城下次可刷新
		/// </summary>
		[MessagePackMember(19)]
		public int Buy2Refresh { get; set; }

		/// <summary>
		/// pvp剩余次数
		/// </summary>
		[MessagePackMember(20)]
		public int PvpCount { get; set; }

		/// <summary>
		/// vip免费pvp
		/// </summary>
		[MessagePackMember(21)]
		public int VipPvpCount { get; set; }

		/// <summary>
		/// 遥遥领奖剩余次数
		/// </summary>
		[MessagePackMember(22)]
		public int YaoYaoCount { get; set; }

		/// <summary>
		/// 快速战斗剩余次数
		/// </summary>
		[MessagePackMember(23)]
		public int QuickBattleCount { get; set; }

		/// <summary>
		/// 教程阶段
		/// </summary>
		[MessagePackMember(24)]
		public int Guide1 { get; set; }

		/// <summary>
		/// 教程阶段
		/// </summary>
		[MessagePackMember(25)]
		public int Guide2 { get; set; }

		/// <summary>
		/// 每天铸纹
		/// </summary>
		[MessagePackMember(26)]
		public int ReforgeValue { get; set; }

		/// <summary>
		/// 每天刷新铸纹
		/// </summary>
		[MessagePackMember(27)]
		public int ReforgeRefresh { get; set; }

		/// <summary>
		/// 升级经验
		/// </summary>
		[MessagePackMember(28)]
		public int LevelExp { get; set; }

		/// <summary>
		/// 留言
		/// </summary>
		[MessagePackMember(29)]
		public string Sign { get; set; }

		/// <summary>
		/// 创建角色时间
		/// </summary>
		[MessagePackMember(30)]
		public string CreateTime { get; set; }

        /// <summary>
        /// 官职荣耀
        /// </summary>
        [MessagePackMember(31)]
        public int Hornor { get; set; }

        /// <summary>
        /// 人气影响力
        /// </summary>
        [MessagePackMember(32)]
        public int Popularity { get; set; }

		/// <summary>
		/// 今日pvp刷新次数
		/// </summary>
		[MessagePackMember(33)]
		public int PvpRefresh { get; set; }

		/// <summary>
		/// 遥遥领奖免费次数
		/// </summary>
		[MessagePackMember(34)]
		public int YaoYaoFree { get; set; }

		/// <summary>
		/// 领取活跃之礼次数
		/// </summary>
		[MessagePackMember(35)]
		public int GiftCount { get; set; }

		/// <summary>
		/// 上次领取活跃之礼的时间
		/// </summary>
		[MessagePackMember(36)]
		public string LastGiftTime { get; set; }

        /// <summary>
        /// 当前插槽总数
        /// </summary>
        [MessagePackMember(37)]
        public int PsumSlots { get; set; }

        /// <summary>
        /// 最大插槽总数
        /// </summary>
        [MessagePackMember(38)]
        public int PmaxSlots { get; set; }

        /// <summary>
        /// Indices continue from Mercenary-style numbering after base members 0 to 8 and must not
        /// collide with them.
        /// </summary>
        [MessagePackMember(39)]
        public int PSlotsLevel { get; set; }

	}
}
