/*
 * Holds a whole account snapshot serialized with MsgPack. It covers the player's own combat unit,
 * worn and unworn equipment, mercenaries, items, shop and market lists, per-action costs, chat,
 * gang values and login time. Each member carries a MessagePackMember index that fixes its
 * position in the packed data, so renumbering or reordering these changes the wire format. MerA
 * and MerB are plain fields rather than properties, but they carry indexes like the rest. The type
 * has no behaviour; other code reads and assigns its members directly.
 */
using System.Collections.Generic;
using MsgPack.Serialization;
using Assets.Game.Component;
using Assets.Game.Component.Popup;
using Assets.Game.Message;

namespace Assets.Game.Prototype
{
	/// <summary>
	/// There is no constructor, so the lists, dictionaries and object members stay null until
	/// deserialization or other code assigns them.
	/// </summary>
	public class Client
	{
		#region msg pack

		/// <summary>
		/// Indexes in this class run without gaps from 0 to 30, so a new member should take 31
		/// rather than reuse or shift an existing number.
		/// </summary>
		[MessagePackMember(0)]
		public int Id { get; set; }//编程数字

        [MessagePackMember(1)]
        public string Name { get; set; }//编程英文

        [MessagePackMember(2)]
        public int PackCap { get; set; }

        [MessagePackMember(3)]
        public int Map { get; set; }

        [MessagePackMember(4)]
        public int TopMap { get; set; }

        [MessagePackMember(5)]
        public int Gold { get; set; }
        
        [MessagePackMember(6)]
        public int Money { get; set; }

		[MessagePackMember(7)]
		public int Reforge { get; set; }

        [MessagePackMember(8)]
        public int Reinforce { get; set; }

		/// <summary>
		/// Player derives from CombatUnit, so this one object also brings its own attributes and
		/// per-type equipment slots next to the account-wide AllESlots.
		/// </summary>
		[MessagePackMember(9)]
		public Player Self { get; set; }

        /// <summary>
        /// 所有佩戴的装备
        /// </summary>
        [MessagePackMember(10)]
        public Dictionary<int, ESlot> AllESlots { get; set; }

        /// <summary>
        /// 没有佩戴的装备
        /// </summary>
        [MessagePackMember(11)]
        public List<int> FreeESlots { get; set; }

		/// <summary>
		/// The keys are strings, the same type as the Id that Mercenary inherits from CombatUnit,
		/// whereas Items and AllESlots use int keys.
		/// </summary>
		[MessagePackMember(12)]
		public Dictionary<string, Mercenary> Mercenaries { get; set; }

        /// <summary>
        /// 道具
        /// </summary>
        [MessagePackMember(13)]
        public Dictionary<int, Item> Items { get; set; }

        /// <summary>
        /// 地图雇佣兵A
        /// </summary>
        [MessagePackMember(14)]
        public string MerA;
        /// <summary>
        ///地图雇佣兵B
        /// </summary>
        [MessagePackMember(15)]
        public string MerB;

        /// <summary>
        /// 强化装备
        /// </summary>
        [MessagePackMember(16)]
        public Equip Forge { get; set; }

        /// <summary>
        /// 购买增加道具
        /// </summary>
        [MessagePackMember(17)]
        public List<Item> BuyItem1 { get; set; }
        /// <summary>
        /// 购买增加装备
        /// </summary>
        [MessagePackMember(18)]
        public List<Equip> BuyEquip1 { get; set; }
        /// <summary>
        /// 市场道具
        /// </summary>
        [MessagePackMember(19)]
        public List<MarketItem> MarketItems { get; set; }

        /// <summary>
        /// 购买消耗
        /// </summary>
        [MessagePackMember(20)]
        public int Sell0 { get; set; }
        /// <summary>
        /// 夺宝消耗
        /// </summary>
        [MessagePackMember(21)]
        public int Sell1 { get; set; }
        /// <summary>
        /// 强化消耗
        /// </summary>
        [MessagePackMember(22)]
        public int Sell2 { get; set; }
        /// <summary>
        /// 锻造消耗
        /// </summary>
        [MessagePackMember(23)]
        public int Sell3 { get; set; }
        /// <summary>
        /// 淬炼消耗
        /// </summary>
        [MessagePackMember(24)]
        public int Sell4 { get; set; }
        /// <summary>
        /// 是否消耗
        /// </summary>
        [MessagePackMember(25)]
        public int Chat { get; set; }

        /// <summary>
        /// 今日可购买物品
        /// </summary>
        [MessagePackMember(26)]
        public List<Item> PvpBuy { get; set; }

        /// <summary>
        /// 帮派ID
        /// </summary>
        [MessagePackMember(27)]
        public int GangId { get; set; }
        /// <summary>
        /// 帮派贡献
        /// </summary>
        [MessagePackMember(28)]
        public int GangValue { get; set; }

        /// <summary>
        /// 累计帮派贡献
        /// </summary>
        [MessagePackMember(29)]
        public int TotalGangValue { get; set; }
        /// <summary>
        /// 登陆时间
        /// </summary>
        [MessagePackMember(30)]
        public string LoginTime { get; set; }
        

		#endregion
	}
}
