using MsgPack.Serialization;

namespace Assets.Game.Prototype
{
	/// <summary>
	/// Gem socket on an equip; Value holds the stored attribute.
	/// </summary>
	public class GSlot
	{
		/// <summary>
		/// 宝石存储属性编程
		/// </summary>
		[MessagePackMember(0)]
		public int Id { get; set; }

		/// <summary>
		/// 宝石等级
		/// </summary>
		[MessagePackMember(1)]
		public int GLv { get; set; }

		/// <summary>
		/// 属性值，一个装备不能重复镶嵌同样等级的宝石，否者将使得宝石存储的属性异常
		/// </summary>
		[MessagePackMember(2)]
		public int Value { get; set; }
	}
}
