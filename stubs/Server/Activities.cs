// Stand-in for the game server (not the real server's rules): the activities' time window, each
// account's activity state and the rewards the activity screens show.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Message;
using Assets.Game.Prototype;

namespace ServerStub
{
    public partial class Settings
    {
        /// <summary>
        /// activity-days: every activity runs from this many days before the server's start to
        /// as many days after it (0 = every activity is over).
        /// </summary>
        public int ActivityDays = 3;
    }

    public partial class World
    {
        /// <summary>
        /// The middle of the activities' time window.
        /// </summary>
        public readonly DateTime ActivityCentre = DateTime.Now;

        public DateTime ActivityBegin
        {
            get { return ActivityCentre.AddDays(-Settings.ActivityDays); }
        }

        public DateTime ActivityEnd
        {
            get { return ActivityCentre.AddDays(Settings.ActivityDays); }
        }

        public bool ActivityOpen
        {
            get { return DateTime.Now >= ActivityBegin && DateTime.Now < ActivityEnd; }
        }
    }

    public partial class Account
    {
        /// <summary>
        /// 冲级: the tiers claimed on RushDay (a new day starts with none).
        /// </summary>
        public DateTime RushDay;
        public readonly List<int> RushGots = new List<int>();

        /// <summary>
        /// 历练: the bags bought (1-3) and the levels claimed of each.
        /// </summary>
        public readonly List<int> BagBuys = new List<int>();
        public readonly List<int>[] BagGots = { new List<int>(), new List<int>(), new List<int>() };

        /// <summary>
        /// The big wheel: free spins and spins made on WheelDay, all spins of the activity, and
        /// the spin-count milestones claimed (0-5).
        /// </summary>
        public DateTime WheelDay;
        public int WheelFree;
        public int WheelToday;
        public int WheelSpins;
        public readonly List<int> WheelMilestones = new List<int>();

        /// <summary>
        /// Market red bags to open: one for each market purchase.
        /// </summary>
        public int MarketRedBags;

        /// <summary>
        /// The day the 宋 daily gift was last claimed.
        /// </summary>
        public DateTime SongDay;
    }

    public static partial class Rules
    {
        /// <summary>
        /// Free spins of the big wheel a day.
        /// </summary>
        public const int WheelFreeADay = 1;

        /// <summary>
        /// The wheel's spin-count milestones, as ActivityPage.ShowWheelsCounts shows them: the
        /// count, then two rewards (item id, count).
        /// </summary>
        public static readonly int[][] WheelMilestones =
        {
            new[] { 10, 17, 20, 20, 2 },
            new[] { 40, 17, 80, 18, 1 },
            new[] { 80, 17, 150, 8, 1 },
            new[] { 150, 17, 250, 18, 2 },
            new[] { 250, 17, 500, 10, 1 },
            new[] { 400, 17, 1000, 18, 8 }
        };

        /// <summary>
        /// 历练 bags 1-3: the VIP level and 元宝 to buy one, and its rows (level, 元宝), which add
        /// up to the return the page shows (1075, 5375, 32250).
        /// </summary>
        public static readonly int[] BagVip = { 1, 3, 6 };
        public static readonly int[] BagCost = { 100, 500, 3000 };
        public static readonly int[][] BagRows =
        {
            new[] { 10, 100, 20, 150, 30, 200, 40, 250, 50, 375 },
            new[] { 10, 500, 20, 750, 30, 1000, 40, 1250, 50, 1875 },
            new[] { 10, 3000, 20, 4500, 30, 6000, 40, 7500, 50, 11250 }
        };

        /// <summary>
        /// 冲级 tiers: the level, its 元宝 and one item (id, count).
        /// </summary>
        public static readonly int[][] RushTiers =
        {
            new[] { 10, 50, 1, 2 },
            new[] { 20, 100, 19, 2 },
            new[] { 30, 200, 20, 1 },
            new[] { 40, 300, 18, 2 }
        };

        public static string ItemName(int id)
        {
            switch (id)
            {
                case 17:
                    return "强化玄晶";
                case 18:
                    return "菩提果";
                case 19:
                    return "初级英雄帖";
                case 20:
                    return "高级英雄帖";
            }
            return id + "级宝石";
        }

        public static string ItemDesc(int id)
        {
            switch (id)
            {
                case 17:
                    return "装备强化时使用，可以通过首领挑战中获得";
                case 18:
                    return "可在门客领悟中使用";
                case 19:
                    return "可在十里挑一中使用";
                case 20:
                    return "可在百里挑一中使用";
            }
            return "可以镶嵌到装备镶嵌孔上，激活镶嵌孔属性";
        }

        /// <summary>
        /// Adds items (id, count pairs) to the character and gives the GetItemRP (323, amounts
        /// gained) that tells the client the same.
        /// </summary>
        public static GetItemRP GiveItems(Client client, bool show, params int[] idCounts)
        {
            var rp = new GetItemRP { Type = 1, Items = new List<Item>(), Equips = new List<ESlot>(), show = show };
            for (var i = 0; i < idCounts.Length; i += 2)
            {
                var id = idCounts[i];
                var count = idCounts[i + 1];
                Item held;
                if (client.Items.TryGetValue(id, out held))
                {
                    held.Count += count;
                }
                else
                {
                    client.Items[id] = ActivityItem(id, count);
                }
                rp.Items.Add(ActivityItem(id, count));
            }
            return rp;
        }

        private static Item ActivityItem(int id, int count)
        {
            return new Item { Id = id, Name = ItemName(id), Desc = ItemDesc(id), Count = count, Guid = Guid.NewGuid().ToString("N"), Discount = 100 };
        }

        public static MessageReward ItemReward(int id, int count)
        {
            return new MessageReward { Type = 1, Id = id, Name = ItemName(id), Count = count };
        }

        public static MessageReward MoneyReward(string name, int count)
        {
            return new MessageReward { Type = 0, Name = name, Count = count };
        }

        /// <summary>
        /// 群雄逐鹿's six rank bands (1, 2, 3, 4-10, 11-50, 51-100), each 元宝, 1级宝石, 强化玄晶
        /// and 银两, as the page shows them.
        /// </summary>
        public static List<ActivityQunXiongRewardVO> RankRewards()
        {
            var share = new[] { 100, 60, 40, 20, 10, 5 };
            return share.Select((n, i) => new ActivityQunXiongRewardVO
            {
                Id = i + 1,
                Rewards = new List<MessageReward>
                {
                    MoneyReward("元宝", 50 * n), ItemReward(1, n / 5 + 1), ItemReward(17, 10 * n), MoneyReward("银两", 10000 * n)
                }
            }).ToList();
        }

        /// <summary>
        /// The first-recharge gift as NextGiftRP (502) carries it: the four items ActivityFristBuyPop
        /// shows and, fifth, the weapon of the character's career. It can be claimed (CanGet)
        /// only after a recharge, which is never paid here.
        /// </summary>
        public static PayGiftInfo FirstRechargeGift(Client client)
        {
            var weapon = NewEquip(EQUIP_TYPE.MAIN_HAND, client.Self.Career, Math.Max(10, client.Self.Level), 4);
            return new PayGiftInfo
            {
                CanGet = 0,
                Enabled = 1,
                Rewards = new List<MessageReward>
                {
                    ItemReward(6, 1), ItemReward(18, 1), ItemReward(20, 5), MoneyReward("银两", 1000000),
                    new MessageReward { Type = 2, Id = weapon.Eid, Name = weapon.Name, Count = 1, Quality = 4, EquipReward = weapon }
                }
            };
        }
    }
}
