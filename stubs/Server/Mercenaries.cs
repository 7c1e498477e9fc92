// Stand-in for the game server (not the real server's rules): mercenaries (门客) — how a recruit
// is made, its attributes, the recruit cooldowns, and the items the mercenary screens count
// (菩提果 18, 初级英雄帖 19, 高级英雄帖 20).
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Prototype;

namespace ServerStub
{
    public partial class Account
    {
        /// <summary>
        /// The last number given to a mercenary of this account (ids "m&lt;client&gt;-&lt;n&gt;").
        /// </summary>
        public int LastMerNo;

        // When each recruit draw is free again.
        public DateTime R10At;
        public DateTime R100At;
        public DateTime R10000At;
    }

    public static partial class Rules
    {
        public const int PtgId = 18;
        public const int LowTicketId = 19;
        public const int HighTicketId = 20;

        /// <summary>
        /// Cooldowns of the free draws: 初级 10 minutes (shown M:S), 高级 20 hours (H:M:S, more
        /// than the 14 hours the VIP levels cut), 元宝 2 days (D:H:M:S).
        /// </summary>
        public static readonly TimeSpan R10Cd = TimeSpan.FromMinutes(10);
        public static readonly TimeSpan R100Cd = TimeSpan.FromHours(20);
        public static readonly TimeSpan R10000Cd = TimeSpan.FromDays(2);

        public const int RecruitPrice = 300;
        public const int RecruitTenPrice = 2700;

        /// <summary>
        /// Per quality level (QLv 0 white ... 4 orange) of a sacrifice: the 传功 silver cost and the
        /// 功力 experience it gives (InheritPop.ShowCost's numbers).
        /// </summary>
        public static readonly int[] InheritCost = { 1500, 3000, 9000, 30000, 60000 };
        public static readonly int[] InheritExp = { 5, 10, 30, 100, 200 };

        /// <summary>
        /// 领悟 costs per learn level (config.xml's merlearns, as the client reads them).
        /// </summary>
        public static readonly int[] LearnPtg = { 0, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50 };
        public static readonly int[] LearnGold = { 0, 10000, 20000, 30000, 40000, 50000, 60000, 70000, 80000, 90000, 100000 };

        private static readonly Random MerDice = new Random();
        private static readonly string[] MerFamily = { "林", "萧", "沈", "叶", "苏", "柳", "韩", "秦" };
        private static readonly string[] MerGiven = { "青云", "孤鸿", "若尘", "长风", "惊鸿", "无忌", "子墨", "寒山" };

        public static long LeftMs(DateTime at)
        {
            return Math.Max(0, (long)(at - DateTime.Now).TotalMilliseconds);
        }

        /// <summary>
        /// A draw's quality level: 初级 (1) mostly white/green, 高级 (2) green to purple, 元宝 (3)
        /// blue to orange.
        /// </summary>
        public static int DrawQLv(int type)
        {
            var d = MerDice.Next(100);
            switch (type)
            {
                case 1:
                    return d < 60 ? 0 : d < 90 ? 1 : 2;
                case 2:
                    return d < 50 ? 1 : d < 85 ? 2 : 3;
            }
            return d < 50 ? 2 : d < 90 ? 3 : 4;
        }

        /// <summary>
        /// A new mercenary at the player's level, with its two hand slots (empty placeholders,
        /// Eid = slot type) added to the client's slot table.
        /// </summary>
        public static Mercenary NewMercenary(Account account, GameConfig config, int qlv)
        {
            var client = account.Client;
            var career = MerDice.Next(1, 4);
            var skills = config.Skills.Where(s => s.Career == career).OrderBy(s => s.Level).ThenBy(s => s.Id).ToList();
            var mer = new Mercenary
            {
                Id = string.Format("m{0}-{1}", client.Id, ++account.LastMerNo),
                Career = career,
                Gender = MerDice.Next(1, 3),
                Level = client.Self.Level,
                Name = MerFamily[MerDice.Next(MerFamily.Length)] + MerGiven[MerDice.Next(MerGiven.Length)],
                QLv = qlv,
                Quality = 20 * qlv + MerDice.Next(1, 21),
                Skill = skills[Math.Min(qlv, skills.Count - 1)].Id,
                RExp = 0,
                RLevel = 0,
                LLevel = 0,
                IsLastQuality = 0,
                ESlots = new Dictionary<EQUIP_TYPE, ESlot>()
            };
            foreach (var type in new[] { EQUIP_TYPE.MAIN_HAND, EQUIP_TYPE.OFF_HAND })
            {
                var slot = new ESlot
                {
                    Id = client.AllESlots.Keys.Max() + 1,
                    HId = mer.Id,
                    Equip = new Equip { Eid = (int)type, Type = type, Limit = career, Score = -1, VA = new List<EA>(), Slots = new List<GSlot>(), SAttrs = new List<SA>() }
                };
                client.AllESlots.Add(slot.Id, slot);
                mer.ESlots.Add(type, slot);
            }
            UpdateMercenary(mer);
            client.Mercenaries.Add(mer.Id, mer);
            return mer;
        }

        /// <summary>
        /// 功力 experience a 功力 level needs.
        /// </summary>
        public static int RExpNeed(int rlevel)
        {
            return 10 * (rlevel + 1);
        }

        /// <summary>
        /// Recomputes a mercenary's attributes as the player's (UpdatePlayer), scaled by its 资质
        /// (Quality), plus its 功力 level on the four main attributes, its 领悟 level on attack and
        /// life, and its worn hand equips; then power and the 功力 experience bar.
        /// </summary>
        public static void UpdateMercenary(Mercenary mer)
        {
            var level = mer.Level;
            var q = 60 + mer.Quality;
            var attrs = new Dictionary<AID, CA>();
            foreach (AID id in Enum.GetValues(typeof(AID)))
            {
                attrs[id] = new CA { Id = (int)id };
            }
            attrs[AID.STR].AbsC = (8 + 2 * level) * q / 100 + mer.RLevel;
            attrs[AID.AGI].AbsC = (8 + 2 * level) * q / 100 + mer.RLevel;
            attrs[AID.INT].AbsC = (8 + 2 * level) * q / 100 + mer.RLevel;
            attrs[AID.STA].AbsC = (10 + 3 * level) * q / 100 + mer.RLevel;
            attrs[CareerAttr(mer.Career)].AbsC = (10 + 4 * level) * q / 100 + mer.RLevel;
            attrs[AID.HP].AbsC = 10 * attrs[AID.STA].AbsC + 100 * mer.LLevel;
            attrs[AID.MP].AbsC = 50 + 5 * attrs[AID.INT].AbsC;
            attrs[AID.ATK].AbsC = 2 * attrs[CareerAttr(mer.Career)].AbsC + 20 * mer.LLevel;
            attrs[AID.DEF].AbsC = 5 + 2 * level;
            attrs[AID.SPD].AbsC = 100;
            attrs[AID.HIT].AbsC = 100 + level;
            attrs[AID.EVA].AbsC = 10;
            attrs[AID.CRI].AbsC = 10;
            AddEquipAttrs(attrs, mer.ESlots.Values);
            mer.Attrs = attrs;
            mer.Power = attrs[AID.STR].GetValue() + attrs[AID.AGI].GetValue() + attrs[AID.INT].GetValue()
                + attrs[AID.STA].GetValue() + 2 * attrs[AID.ATK].GetValue() + 2 * attrs[AID.DEF].GetValue()
                + attrs[AID.HP].GetValue() / 10 + attrs[AID.MP].GetValue() / 10;
            mer.LevelExp = RExpNeed(mer.RLevel);
            mer.NextExp = Math.Max(0, mer.LevelExp - mer.RExp);
        }

        /// <summary>
        /// Adds (or takes) items of one of the mercenary screens' ids, named as the client counts
        /// them; the entry stays at 0.
        /// </summary>
        public static Item AddMerItems(Client client, int id, int delta)
        {
            Item item;
            if (!client.Items.TryGetValue(id, out item))
            {
                item = new Item { Id = id, Count = 0, PType = 1, Price = 0, Discount = 100, Guid = Guid.NewGuid().ToString("N"), Desc = string.Empty };
                client.Items[id] = item;
            }
            item.Name = id == PtgId ? "菩提果" : id == LowTicketId ? "初级英雄帖" : id == HighTicketId ? "高级英雄帖" : item.Name;
            item.Count += delta;
            return item;
        }
    }
}
