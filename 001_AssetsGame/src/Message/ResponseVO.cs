/*
 * Defines the value objects nested inside reply messages: gang and member data, ranking entries,
 * messages with reward lists, pay options, gift states, market items, activity progress and
 * opponents. A few further replies deriving from Response are defined here too. Every serialized
 * member carries a MessagePackMember index that MsgPack-CLI packs by, so each index must stay
 * unique within a type and unchanged for data already exchanged. MessageReward is the shared
 * reward record reused by messages, gift infos, activity rewards and opponents. The GiftInfo
 * subclasses start numbering at 2 because the base class already takes 0 and 1.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Prototype;
using MsgPack.Serialization;

namespace Assets.Game.Message
{
    public class GangBossRankVO
    {
        [MessagePackMember(0)]
        public int Id { get; set; }

        [MessagePackMember(1)]
        public int GangId { get; set; }

        [MessagePackMember(2)]
        public int Cid { get; set; }

        /// <summary>
        /// Hurt and Power are long here, unlike the int Power on GangVO, GangMemberVO, SortVO and
        /// OpponentVO, so a ranking entry can hold values beyond int range.
        /// </summary>
        [MessagePackMember(3)]
        public long Hurt { get; set; }

        [MessagePackMember(4)]
        public int Rank { get; set; }

        [MessagePackMember(5)]
        public int PlusCount { get; set; }

        [MessagePackMember(6)]
        public long Power { get; set; }

        [MessagePackMember(7)]
        public int Level { get; set; }

        [MessagePackMember(8)]
        public string Name { get; set; }
    }

    /// <summary>
    /// GangVO is the gang payload of the create, join and info replies and the element type of gang
    /// lists, so a change here affects all four.
    /// </summary>
    public class GangVO
    {
        [MessagePackMember(0)]
        public int Id { get; set; }

        [MessagePackMember(1)]
        public int Level { get; set; }

        [MessagePackMember(2)]
        public string GangName { get; set; }

        [MessagePackMember(3)]
        public int MemberCount { get; set; }

        [MessagePackMember(4)]
        public int MaxCount { get; set; }

        [MessagePackMember(5)]
        public int Power { get; set; }

        [MessagePackMember(6)]
        public string Notice { get; set; }

        [MessagePackMember(7)]
        public int Exp { get; set; }

        [MessagePackMember(8)]
        public int NextExp { get; set; }

        [MessagePackMember(9)]
        public bool IsSign { get; set; }

        /// <summary>
        /// The boss times appear twice, as DateTime at 10, 11 and 15 and as strings at 16 to 18.
        /// Nothing in this class keeps the two forms consistent.
        /// </summary>
        [MessagePackMember(10)]
        public DateTime BossBeginTime { get; set; }

        [MessagePackMember(11)]
        public DateTime BossEndTime { get; set; }

        [MessagePackMember(12)]
        public int BossWeekFree { get; set; }

        [MessagePackMember(13)]
        public int BossDayMax { get; set; }

        [MessagePackMember(14)]
        public int BossLevel { get; set; }

        [MessagePackMember(15)]
        public DateTime BossLastTime { get; set; }

        [MessagePackMember(16)]
        public string BossBeginTimeStr { get; set; }

        [MessagePackMember(17)]
        public string BossEndTimeStr { get; set; }

        [MessagePackMember(18)]
        public string BossLastTimeStr { get; set; }

        [MessagePackMember(19)]
        public string ServiceTime { get; set; }
    }

    public class GangMemberVO
    {
        [MessagePackMember(0)]
        public int Id { get; set; }

        [MessagePackMember(1)]
        public int Level { get; set; }

        [MessagePackMember(2)]
        public string Name { get; set; }

        [MessagePackMember(3)]
        public int Power { get; set; }

        [MessagePackMember(4)]
        public int Right { get; set; }

        [MessagePackMember(5)]
        public int GangValue { get; set; }

        /// <summary>
        /// Host nests a full Player object inside each member entry, so a member list carries one
        /// Player per member.
        /// </summary>
        [MessagePackMember(6)]
        public Player Host { get; set; }
    }

    public class SortVO
    {
        [MessagePackMember(0)]
        public int SortId { get; set; }

        [MessagePackMember(1)]
        public string Name { get; set; }

        [MessagePackMember(2)]
        public int Power { get; set; }

        [MessagePackMember(3)]
        public int Career { get; set; }

        [MessagePackMember(4)]
        public int Level { get; set; }

        [MessagePackMember(5)]
        public int Gender { get; set; }

        /// <summary>
        /// A full Player is nested alongside flattened copies of fields such as Name, Level, Career
        /// and Gender.
        /// </summary>
        [MessagePackMember(6)]
        public Player Player { get; set; }

        [MessagePackMember(7)]
        public string GangName { get; set; }

        [MessagePackMember(8)]
        public string Sign { get; set; }
    }

    public class MessageVO
    {
        [MessagePackMember(0)]
        public int Id { get; set; }

        [MessagePackMember(1)]
        public string Content { get; set; }

        [MessagePackMember(2)]
        public List<MessageReward> Rewards { get; set; }

        [MessagePackMember(3)]
        public string Time { get; set; }
    }

    public class MessageReward
    {
        [MessagePackMember(0)]
        public int Type { get; set; }

        [MessagePackMember(1)]
        public int Id { get; set; }

        [MessagePackMember(2)]
        public string Name { get; set; }

        [MessagePackMember(3)]
        public int Count { get; set; }

        [MessagePackMember(4)]
        public int Quality { get; set; }

        /// <summary>
        /// EquipReward nests an Equip object next to the flat Type, Id, Name, Count and Quality
        /// fields of the reward.
        /// </summary>
        [MessagePackMember(5)]
        public Equip EquipReward { get; set; }
    }

    public class ConfPayVO
    {
        [MessagePackMember(0)]
        public int Id { get; set; }

        [MessagePackMember(1)]
        public string Name { get; set; }

        [MessagePackMember(2)]
        public int Money { get; set; }

        [MessagePackMember(3)]
        public int RMB { get; set; }

        [MessagePackMember(4)]
        public int Flag { get; set; }
        
        [MessagePackMember(5)]
        public bool MorePresentFlag { get; set; }//true有充值奖励
    }

    /// <summary>
    /// CanGet and Enabled are ints, not bools, and take indices 0 and 1. Every derived gift type
    /// leaves those indices free by starting its own at 2.
    /// </summary>
    public class GiftInfo
    {
        [MessagePackMember(0)]
        public int CanGet { get; set; }

        [MessagePackMember(1)]
        public int Enabled { get; set; }
    }

    public class PayGiftInfo : GiftInfo
    {
        [MessagePackMember(2)]
        public List<MessageReward> Rewards { get; set; }
    }

    /// <summary>
    /// LoginGiftInfo and ServerGiftInfo have the same shape, with Day then Rewards at 2 and 3. Only
    /// the declared type tells them apart, so a reader must know which one it expects.
    /// </summary>
    public class LoginGiftInfo : GiftInfo
    {
        [MessagePackMember(2)]
        public int Day { get; set; }

        [MessagePackMember(3)]
        public List<MessageReward> Rewards { get; set; }
    }

    public class ServerGiftInfo : GiftInfo
    {
        [MessagePackMember(2)]
        public int Day { get; set; }

        [MessagePackMember(3)]
        public List<MessageReward> Rewards { get; set; }
    }

    public class GradeGiftInfo : GiftInfo
    {
        [MessagePackMember(2)]
        public int Grade { get; set; }

        [MessagePackMember(3)]
        public List<MessageReward> Rewards { get; set; }
    }

    /// <summary>
    /// BossGiftInfo adds two members before its reward list, which puts Rewards at index 4 instead
    /// of 3.
    /// </summary>
    public class BossGiftInfo : GiftInfo
    {
        [MessagePackMember(2)]
        public int BossId { get; set; }

        [MessagePackMember(3)]
        public string BossName { get; set; }

        [MessagePackMember(4)]
        public List<MessageReward> Rewards { get; set; }
    }

    public class MarketItem
    {
        /// <summary>
        /// Id is a string here, while ItemId at index 5 is a separate int member.
        /// </summary>
        [MessagePackMember(0)]
        public string Id { get; set; }
        [MessagePackMember(1)]
        public int Type { get; set; }
        [MessagePackMember(2)]
        public int PriceType { get; set; }
        [MessagePackMember(3)]
        public int Price { get; set; }
        [MessagePackMember(4)]
        public int Count { get; set; }

        [MessagePackMember(5)]
        public int ItemId { get; set; }

        [MessagePackMember(6)]
        public int Level { get; set; }

        [MessagePackMember(7)]
        public int Quality { get; set; }

        [MessagePackMember(8)]
        public int Discount { get; set; }
    }

    public class ActivityQunXiongVO
    {
        [MessagePackMember(0)]
        public int RemainTime { get; set; }

        [MessagePackMember(1)]
        public List<ActivityQunXiongRewardVO> Rewards { get; set; }

        [MessagePackMember(2)]
        public int MySort { get; set; }
    }

    public class ActivityQunXiongRewardVO
    {
        [MessagePackMember(0)]
        public int Id { get; set; }

        [MessagePackMember(1)]
        public List<MessageReward> Rewards { get; set; }
    }

    /// <summary>
    /// Gots is a plain int list next to the reward levels. This class does not link its entries to
    /// Rewards by position or by Level.
    /// </summary>
    public class ActivityTtcjVO
    {
        [MessagePackMember(0)]
        public int RemainTime { get; set; }

        [MessagePackMember(1)]
        public int Day { get; set; }

        [MessagePackMember(2)]
        public List<ActivityTtcjRewardVO> Rewards { get; set; }

        [MessagePackMember(3)]
        public List<int> Gots { get; set; }
    }

    public class ActivityTtcjRewardVO
    {
        [MessagePackMember(0)]
        public int Level { get; set; }

        [MessagePackMember(1)]
        public List<MessageReward> Rewards { get; set; }
    }

    /// <summary>
    /// LiLian activity state keeps three parallel groups: Gots1 to Gots3 at indices 2 to 4, and
    /// Dai1 to Dai3 at 5 to 7. Each Dai list holds Level and Money pairs.
    /// </summary>
    public class ActivityLiLianVO
    {
        [MessagePackMember(0)]
        public int RemainTime { get; set; }

        [MessagePackMember(1)]
        public List<int> Buys { get; set; }

        [MessagePackMember(2)]
        public List<int> Gots1 { get; set; }

        [MessagePackMember(3)]
        public List<int> Gots2 { get; set; }

        [MessagePackMember(4)]
        public List<int> Gots3 { get; set; }

        [MessagePackMember(5)]
        public List<ActivityLiLianRewardVO> Dai1 { get; set; }

        [MessagePackMember(6)]
        public List<ActivityLiLianRewardVO> Dai2 { get; set; }

        [MessagePackMember(7)]
        public List<ActivityLiLianRewardVO> Dai3 { get; set; }
    }

    public class ActivityLiLianRewardVO
    {
        [MessagePackMember(0)]
        public int Level { get; set; }

        [MessagePackMember(1)]
        public int Money { get; set; }
    }

    /// <summary>
    /// OpponentVO flattens career, gender and gang name into the entry itself, with rewards
    /// attached as MessageReward items, rather than nesting a Player as SortVO does.
    /// </summary>
    public class OpponentVO
    {
        [MessagePackMember(0)]
        public int Id { get; set; }

        [MessagePackMember(1)]
        public string Name { get; set; }

        [MessagePackMember(2)]
        public int Level { get; set; }

        [MessagePackMember(3)]
        public int Rank { get; set; }

        [MessagePackMember(4)]
        public int Power { get; set; }

        [MessagePackMember(5)]
        public List<MessageReward> Rewards { get; set; }

        [MessagePackMember(6)]
        public int Career { get; set; }

        [MessagePackMember(7)]
        public int Gender { get; set; }

        [MessagePackMember(8)]
        public string GangName { get; set; }
    }

    /// <summary>
    /// 跑马灯信息
    /// </summary>
    public class HorseMsgRP : Response
    {
        [MessagePackMember(0)]
        /// <summary>
        /// 循环内容
        /// </summary>
        public List<String> Contents { get; set; }

        [MessagePackMember(1)]
        /// <summary>
        /// 总循环数量（只能播放多少次）
        /// </summary>
        public int Count { get; set; }

        [MessagePackMember(2)]
        /// <summary>
        /// id
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// Type, Status and Position are plain ints. This class does not enforce the codes listed
        /// in their notes, so any other value deserializes unchanged.
        /// </summary>
        [MessagePackMember(3)]
        /// <summary>
        /// 类型（1公告，2活动，3好友等）
        /// </summary>
        public int Type { get; set; }

        [MessagePackMember(4)]
        /// <summary>
        /// 循环间隔，单位秒
        /// </summary>
        public int Gap { get; set; }

        [MessagePackMember(5)]
        /// <summary>
        /// 超链接地址
        /// </summary>
        public String Url { get; set; }

        [MessagePackMember(6)]
        /// <summary>
        /// 状态（1开启，2关闭）
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// CreateTime, LastTime, BeginTime and EndTime are DateTime values, unlike the string times
        /// used by GangBossRankRP.
        /// </summary>
        [MessagePackMember(7)]
        /// <summary>
        /// 创建时间    
        /// </summary>
        public DateTime CreateTime { get; set; }

        [MessagePackMember(8)]
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public DateTime LastTime { get; set; }

        [MessagePackMember(9)]
        /// <summary>
        /// 开始播放时间（状态为开启并且播放开始时间到结束播放时间之间才播放）
        /// </summary>
        public DateTime BeginTime { get; set; }

        [MessagePackMember(10)]
        /// <summary>
        /// 播放结束时间
        /// </summary>
        public DateTime EndTime { get; set; }

        [MessagePackMember(11)]
        /// <summary>
        /// 播放位置（1顶部，2底部，3底部弹窗）
        /// </summary>
        public int Position { get; set; }

    }

    public class PopularityShopListRP : Response
    {
        [MessagePackMember(0)]
        public List<PopularityShop> PsList { get; set; }
    }

    /// <summary>
    /// PopularityShop wraps an Item with two int values. Reforgevalue here and ReforgeValue on
    /// PopularityShopRP differ in case, which does not matter to the array packing because that
    /// packing uses the indices.
    /// </summary>
    public class PopularityShop
    {
        [MessagePackMember(0)]
        public Item Item { get; set; }
        [MessagePackMember(1)]
        public int Popularity { get; set; }
        [MessagePackMember(2)]
        public int Reforgevalue { get; set; }
    }

    public class PopularityShopRP : Response
    {
        [MessagePackMember(0)]
        public int Popularity { get; set; }
        [MessagePackMember(1)]
        public int ReforgeValue { get; set; }
    }


    public class VipGiftListRP : Response
    {
        [MessagePackMember(0)]
        public List<int> VipLevels { get; set; }
    }

    public class MonthPayRP : Response
    {
        [MessagePackMember(0)]
        public bool Remain { get; set; }
    }


    /// <summary>
    /// GiftCount and GiftTime are public fields rather than properties. MsgPack-CLI honours
    /// MessagePackMember on fields, so they pack at 0 and 1 like the properties elsewhere.
    /// </summary>
    public class GetPlayerGiftRP : Response
    {
        [MessagePackMember(0)]
        public int GiftCount;

        [MessagePackMember(1)]
        public string GiftTime;
    }

}
