// Stand-in for the game server (not the real server's rules): the activities.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;

namespace ServerStub
{
    public partial class Handlers
    {
        private const string MarketRedBagText = "新年来！后年到！神秘商人来拜年！\n聚财运！发大财！购买商品拿红包！\n开红包！得元宝！最高可开八十八！";
        private const string PayRedBagText = "春节充值红包大放送！\n每充值30元即可获得新春大红包！\n打开红包即可获得100至888元宝！";

        private readonly Random _activityRandom = new Random();

        partial void RegisterActivities()
        {
            On<ActivityRQ>(761, Activity);
            On<BigWheelRQ>(826, BigWheel);
        }

        /// <summary>
        /// Seconds left of the activities' window (negative once it is over).
        /// </summary>
        private int ActivitySecondsLeft()
        {
            return (int)(_world.ActivityEnd - DateTime.Now).TotalSeconds;
        }

        private static long Ms(DateTime time)
        {
            return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        /// <summary>
        /// ActivityRQ (761), by Action; every activity runs in the window of the activity-days
        /// setting.
        /// </summary>
        private void Activity(GameSession s, ActivityRQ rq)
        {
            var account = s.Account;
            var client = account.Client;
            if (rq.Action == 3 || rq.Action == 5 || rq.Action == 6 || rq.Action == 8 || rq.Action == 11 || rq.Action == 14)
            {
                if (!_world.ActivityOpen)
                {
                    Error(s, 761, "活动已结束");
                    return;
                }
            }
            switch (rq.Action)
            {
                case 1:
                    // 群雄逐鹿: the rewards by rank and this character's place by power (0 past 100).
                    var place = Sorts(_world.Characters()).First(x => x.Player == client.Self).SortId;
                    s.Send(762, new NextActivityQunXiongRP
                    {
                        Act = new ActivityQunXiongVO { RemainTime = ActivitySecondsLeft(), Rewards = Rules.RankRewards(), MySort = place > 100 ? 0 : place }
                    });
                    break;
                case 2:
                    s.Send(763, new NextActivityTtcjRP { Act = Rush(account) });
                    break;
                case 3:
                    ClaimRush(s, rq.Level);
                    break;
                case 4:
                    s.Send(764, new NextActivityLiLianRP { Act = Bags(account) });
                    break;
                case 5:
                    BuyBag(s, rq.Id);
                    break;
                case 6:
                    ClaimBag(s, rq.Id, rq.Level);
                    break;
                case 7:
                    s.Send(845, new GotoActivitySssRP { TodayGet = account.SongDay == DateTime.Today ? 1 : 0 });
                    break;
                case 8:
                    // The 宋 daily gift: once a day, the two items AcitvitySongPop shows; the
                    // client asks for the state (7) next.
                    if (account.SongDay == DateTime.Today)
                    {
                        Error(s, 761, "今日已领取");
                        return;
                    }
                    account.SongDay = DateTime.Today;
                    s.Send(323, Rules.GiveItems(client, true, 5, 1, 17, 10));
                    break;
                case 9:
                    s.Send(844, new CheckActivitySssRP { Begintime = Ms(_world.ActivityBegin), Endtime = Ms(_world.ActivityEnd), Nowtime = Ms(DateTime.Now) });
                    break;
                case 10:
                    s.Send(848, new ActivityMarketGift2RP { GiftNum = account.MarketRedBags, Money = 0, Type = 0, Descr = MarketRedBagText });
                    break;
                case 11:
                    // A market red bag opens to 1-88 元宝.
                    if (account.MarketRedBags <= 0)
                    {
                        Error(s, 761, "次数用尽");
                        return;
                    }
                    account.MarketRedBags--;
                    var money = _activityRandom.Next(1, 89);
                    client.Money += money;
                    s.Send(323, new GetItemRP { Type = 1, Items = new List<Item>(), Equips = new List<ESlot>(), Money = money, show = true });
                    s.Send(848, new ActivityMarketGift2RP { GiftNum = account.MarketRedBags, Money = money, Type = 1, Descr = MarketRedBagText });
                    break;
                case 12:
                    s.Send(847, new ActivityMarketGiftRP { Begintime = Ms(_world.ActivityBegin), Endtime = Ms(_world.ActivityEnd), Nowtime = Ms(DateTime.Now) });
                    break;
                case 13:
                    // One recharge red bag for each 30 元 recharged in the window; nothing is ever
                    // paid here, so there are none.
                    s.Send(850, new ActivityPayGift2RP { GiftNum = 0, Money = 0, Type = 0, Rmb = 0, Descr = PayRedBagText });
                    break;
                case 14:
                    Error(s, 761, "次数用尽");
                    break;
                case 15:
                    s.Send(849, new ActivityPayGiftRP { Begintime = Ms(_world.ActivityBegin), Endtime = Ms(_world.ActivityEnd), Nowtime = Ms(DateTime.Now) });
                    break;
                default:
                    Unhandled(s, 761, " Action " + rq.Action);
                    break;
            }
        }

        /// <summary>
        /// 冲级: today's tiers (a new day of the window starts with none claimed).
        /// </summary>
        private ActivityTtcjVO Rush(Account account)
        {
            if (account.RushDay != DateTime.Today)
            {
                account.RushDay = DateTime.Today;
                account.RushGots.Clear();
            }
            return new ActivityTtcjVO
            {
                RemainTime = ActivitySecondsLeft(),
                Day = (DateTime.Today - _world.ActivityBegin.Date).Days + 1,
                Rewards = Rules.RushTiers.Select(t => new ActivityTtcjRewardVO
                {
                    Level = t[0],
                    Rewards = new List<MessageReward> { Rules.MoneyReward("元宝", t[1]), Rules.ItemReward(t[2], t[3]) }
                }).ToList(),
                Gots = new List<int>(account.RushGots)
            };
        }

        /// <summary>
        /// 冲级 claim (3 → 323, 770): a tier of a level reached, once a day.
        /// </summary>
        private void ClaimRush(GameSession s, int level)
        {
            var account = s.Account;
            var client = account.Client;
            Rush(account);
            var tier = Rules.RushTiers.FirstOrDefault(t => t[0] == level);
            if (tier == null || client.Self.Level < level)
            {
                Error(s, 761, "等级不足，无法领取");
                return;
            }
            if (account.RushGots.Contains(level))
            {
                Error(s, 761, "已领取");
                return;
            }
            account.RushGots.Add(level);
            client.Money += tier[1];
            var rp = Rules.GiveItems(client, true, tier[2], tier[3]);
            rp.Money = tier[1];
            s.Send(323, rp);
            s.Send(770, new GotActivityTtcjRP { Money = client.Money });
        }

        private ActivityLiLianVO Bags(Account account)
        {
            Func<int, List<ActivityLiLianRewardVO>> rows = bag => Enumerable.Range(0, Rules.BagRows[bag].Length / 2)
                .Select(i => new ActivityLiLianRewardVO { Level = Rules.BagRows[bag][2 * i], Money = Rules.BagRows[bag][2 * i + 1] }).ToList();
            return new ActivityLiLianVO
            {
                RemainTime = ActivitySecondsLeft(),
                Buys = new List<int>(account.BagBuys),
                Gots1 = new List<int>(account.BagGots[0]),
                Gots2 = new List<int>(account.BagGots[1]),
                Gots3 = new List<int>(account.BagGots[2]),
                Dai1 = rows(0),
                Dai2 = rows(1),
                Dai3 = rows(2)
            };
        }

        /// <summary>
        /// 历练 bag purchase (5 → 771): once, with the bag's VIP level and its price.
        /// </summary>
        private void BuyBag(GameSession s, int bag)
        {
            var account = s.Account;
            var client = account.Client;
            if (bag < 1 || bag > 3)
            {
                Unhandled(s, 761, " Action 5 Id " + bag);
                return;
            }
            if (account.BagBuys.Contains(bag))
            {
                Error(s, 761, "已购买");
                return;
            }
            if (client.Self.VipLevel < Rules.BagVip[bag - 1])
            {
                Error(s, 761, "您VIP等级不足无法购买福袋");
                return;
            }
            if (client.Money < Rules.BagCost[bag - 1])
            {
                Error(s, 761, "元宝不足");
                return;
            }
            client.Money -= Rules.BagCost[bag - 1];
            account.BagBuys.Add(bag);
            s.Send(771, new BuyActivityLiLianRP { Money = client.Money });
        }

        /// <summary>
        /// 历练 row claim (6 → 772): a row of a bought bag, at its level, once.
        /// </summary>
        private void ClaimBag(GameSession s, int bag, int level)
        {
            var account = s.Account;
            var client = account.Client;
            if (bag < 1 || bag > 3 || !account.BagBuys.Contains(bag))
            {
                Error(s, 761, "请先购买福袋");
                return;
            }
            var rows = Rules.BagRows[bag - 1];
            var i = Array.IndexOf(rows, level);
            if (i < 0 || i % 2 != 0 || client.Self.Level < level)
            {
                Error(s, 761, "等级不足，无法领取");
                return;
            }
            if (account.BagGots[bag - 1].Contains(level))
            {
                Error(s, 761, "已领取");
                return;
            }
            account.BagGots[bag - 1].Add(level);
            client.Money += rows[i + 1];
            s.Send(772, new GotActivityLiLianRP { Money = client.Money });
        }

        /// <summary>
        /// BigWheelRQ (826), by Type: 1 its window, 2 today's counts, 3 a spin, 4 the spin-count
        /// milestones, 5 a milestone's claim (the client asks for 4 next).
        /// </summary>
        private void BigWheel(GameSession s, BigWheelRQ rq)
        {
            var account = s.Account;
            var client = account.Client;
            if (account.WheelDay != DateTime.Today)
            {
                account.WheelDay = DateTime.Today;
                account.WheelFree = Rules.WheelFreeADay;
                account.WheelToday = 0;
            }
            switch (rq.Type)
            {
                case 1:
                    s.Send(827, new BigWheelRP1
                    {
                        Begintime = _world.ActivityBegin.ToString("yyyy-MM-dd HH:mm:ss"),
                        Endtime = _world.ActivityEnd.ToString("yyyy-MM-dd HH:mm:ss"),
                        Nowtime = Rules.Now()
                    });
                    break;
                case 2:
                    // TodayPay: 元 recharged today, never any here.
                    s.Send(828, new BigWheelRP2 { FreeCount = account.WheelFree, UseCount = account.WheelToday, TodayPay = 0 });
                    break;
                case 3:
                    Spin(s);
                    break;
                case 4:
                    var got = Enumerable.Range(0, 6).Select(i => account.WheelMilestones.Contains(i) ? 1 : 0).ToList();
                    s.Send(851, new BigWheelRP4 { UseCount = account.WheelSpins, R10 = got[0], R40 = got[1], R80 = got[2], R150 = got[3], R250 = got[4], R400 = got[5] });
                    break;
                case 5:
                    if (rq.Index < 0 || rq.Index > 5 || account.WheelSpins < Rules.WheelMilestones[rq.Index][0])
                    {
                        Error(s, 826, "转动次数不足，无法领取");
                        return;
                    }
                    if (account.WheelMilestones.Contains(rq.Index))
                    {
                        Error(s, 826, "已领取");
                        return;
                    }
                    account.WheelMilestones.Add(rq.Index);
                    var m = Rules.WheelMilestones[rq.Index];
                    s.Send(323, Rules.GiveItems(client, true, m[1], m[2], m[3], m[4]));
                    break;
                default:
                    Unhandled(s, 826, " Type " + rq.Type);
                    break;
            }
        }

        /// <summary>
        /// A spin (3 → 323, 829): a free one while any is left, else 100 元宝 (150 from the 10th
        /// spin of the day, 200 from the 20th). The wheel stops on its eight rewards in turn
        /// (GotBigWheelRP3's codes 1-8); the reward is the character's at once and shows in
        /// BigWheelAwardPop when the wheel stops.
        /// </summary>
        private void Spin(GameSession s)
        {
            var account = s.Account;
            var client = account.Client;
            if (!_world.ActivityOpen)
            {
                Error(s, 826, "活动已结束");
                return;
            }
            var cost = 0;
            if (account.WheelFree <= 0)
            {
                cost = account.WheelToday < 10 ? 100 : account.WheelToday < 20 ? 150 : 200;
                if (client.Money < cost)
                {
                    Error(s, 826, "元宝不足");
                    return;
                }
            }
            else
            {
                account.WheelFree--;
            }
            account.WheelToday++;
            account.WheelSpins++;
            var code = (account.WheelSpins - 1) % 8 + 1;
            var items = new[] { new[] { 18, 1 }, new[] { 10, 1 }, new[] { 6, 1 }, new[] { 4, 1 }, null, null, new[] { 17, 15 }, null }[code - 1];
            var rp = items != null ? Rules.GiveItems(client, false, items) : Rules.GiveItems(client, false);
            if (code == 5)
            {
                client.Self.Popularity += 300;
                rp.Popularity = 300;
            }
            if (code == 6)
            {
                client.Self.ReforgeValue += 2500;
                rp.ReforgeValue = 2500;
            }
            if (code == 8)
            {
                client.Gold += client.Self.Level * 30000;
                rp.Gold = client.Self.Level * 30000;
            }
            client.Money -= cost;
            rp.Money = -cost;
            s.Send(323, rp);
            s.Send(829, new BigWheelRP3 { Rcode = code, FreeCount = account.WheelFree, UseCount = account.WheelToday });
        }
    }
}
