// Stand-in for the game server (not the real server's rules): gifts, pay and VIP.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;

namespace ServerStub
{
    public partial class Handlers
    {
        partial void RegisterGifts()
        {
            On<NextGiftRQ>(501, NextGift);
            On<GetGiftRQ>(601, GetGift);
            On<GetPayItemRQ>(621, GetPayItem);
            On<TestPayRQ>(671, (s, rq) => Error(s, 671, "充值未开放"));
            On<MonthPayRQ>(673, MonthPay);
            On<GetInviteGiftRQ>(691, InviteGift);
            On<UpdateAfterPayRQ>(701, (s, rq) => Error(s, 701, "充值未开放"));
            On<VipRQ>(814, Vip);
            On<GetPlayerGiftRQ>(816, PlayerGift);
            On<VitalityGiftRQ>(817, Vitality);
        }

        /// <summary>
        /// Sign-in gift of a day of the week's round: 银两 and 强化玄晶 growing by the day, and on
        /// the seventh the LV.40 weapon that GiftBagPop's title promises.
        /// </summary>
        private static List<MessageReward> LoginRewards(Client client, int day)
        {
            var rewards = new List<MessageReward> { Rules.MoneyReward("银两", 5000 * day), Rules.ItemReward(Rules.StoneId, day) };
            if (day == 7)
            {
                var weapon = Rules.NewEquip(EQUIP_TYPE.MAIN_HAND, client.Self.Career, 40, 4);
                rewards.Add(new MessageReward { Type = 2, Id = weapon.Eid, Name = weapon.Name, Count = 1, Quality = 4, EquipReward = weapon });
            }
            return rewards;
        }

        /// <summary>
        /// The gifts as NextGiftRP/GetGiftRP carry them: the sign-in gift once a day (a round of
        /// 7 days), the server-opening gift once a day for its first 7, the growth gift of every
        /// 10 levels once reached, the gift of each map's boss once beaten (TopMap past it), the
        /// first-recharge gift (never claimable: nothing is paid here).
        /// </summary>
        private GetGiftRP Gifts(Account a)
        {
            var client = a.Client;
            var today = DateTime.Today;
            var loginToday = a.LoginGiftDate == today;
            var serverToday = a.ServerGiftDate == today;
            var loginDay = (loginToday ? a.LoginGiftDays - 1 : a.LoginGiftDays) % 7 + 1;
            var serverDay = serverToday ? a.ServerGiftDays : a.ServerGiftDays + 1;
            string bossName;
            var bossEnabled = _world.Config.MapNames.TryGetValue(a.NextBossId, out bossName);
            return new GetGiftRP
            {
                PayG = Rules.FirstRechargeGift(client),
                LoginG = new LoginGiftInfo { CanGet = loginToday ? 0 : 1, Enabled = 1, Day = loginDay, Rewards = LoginRewards(client, loginDay) },
                ServerG = new ServerGiftInfo
                {
                    CanGet = serverToday ? 0 : 1,
                    Enabled = serverDay <= 7 ? 1 : 0,
                    Day = serverDay,
                    Rewards = new List<MessageReward> { Rules.MoneyReward("银两", 10000 * serverDay) }
                },
                GradeG = new GradeGiftInfo
                {
                    CanGet = client.Self.Level >= a.NextGrade ? 1 : 0,
                    Enabled = 1,
                    Grade = a.NextGrade,
                    Rewards = new List<MessageReward> { Rules.MoneyReward("银两", 2000 * a.NextGrade), Rules.ItemReward(1, a.NextGrade / 10) }
                },
                BossG = new BossGiftInfo
                {
                    CanGet = bossEnabled && client.TopMap > a.NextBossId ? 1 : 0,
                    Enabled = bossEnabled ? 1 : 0,
                    BossId = a.NextBossId,
                    BossName = bossName ?? string.Empty,
                    Rewards = new List<MessageReward> { Rules.MoneyReward("银两", 10000 * a.NextBossId), Rules.ItemReward(Rules.StoneId, 5 * a.NextBossId) }
                }
            };
        }

        /// <summary>
        /// NextGiftRQ (501) → 502: the gifts and the monthly card's days left.
        /// </summary>
        private void NextGift(GameSession s, NextGiftRQ rq)
        {
            var g = Gifts(s.Account);
            s.Send(502, new NextGiftRP
            {
                PayG = g.PayG,
                LoginG = g.LoginG,
                ServerG = g.ServerG,
                GradeG = g.GradeG,
                BossG = g.BossG,
                MonthEnabled = s.Account.MonthCardDays
            });
        }

        /// <summary>
        /// GetGiftRQ (601) Type 0 first-recharge, 1 sign-in, 2 server, 3 grade, 4 boss → the
        /// rewards (323) and 602 with the gifts as they are now; a gift that can't be had yet is
        /// refused (102).
        /// </summary>
        private void GetGift(GameSession s, GetGiftRQ rq)
        {
            var a = s.Account;
            var g = Gifts(a);
            GiftInfo gift;
            List<MessageReward> rewards;
            switch (rq.Type)
            {
                case 0:
                    gift = g.PayG;
                    rewards = g.PayG.Rewards;
                    break;
                case 1:
                    gift = g.LoginG;
                    rewards = g.LoginG.Rewards;
                    break;
                case 2:
                    gift = g.ServerG;
                    rewards = g.ServerG.Rewards;
                    break;
                case 3:
                    gift = g.GradeG;
                    rewards = g.GradeG.Rewards;
                    break;
                case 4:
                    gift = g.BossG;
                    rewards = g.BossG.Rewards;
                    break;
                default:
                    Unhandled(s, 601, " Type " + rq.Type);
                    return;
            }
            if (gift.Enabled == 0 || gift.CanGet == 0)
            {
                Error(s, 601, rq.Type == 0 ? "首次充值后才能领取" : "该礼包暂不能领取");
                return;
            }
            switch (rq.Type)
            {
                case 1:
                    a.LoginGiftDays++;
                    a.LoginGiftDate = DateTime.Today;
                    break;
                case 2:
                    a.ServerGiftDays++;
                    a.ServerGiftDate = DateTime.Today;
                    break;
                case 3:
                    a.NextGrade += 10;
                    break;
                case 4:
                    a.NextBossId++;
                    break;
            }
            // GiftBagPop shows "获得…" itself as the claim goes out.
            s.Send(323, Rules.Grant(a.Client, rewards, false));
            var now = Gifts(a);
            now.Type = rq.Type;
            now.Succ = 1;
            s.Send(602, now);
        }

        /// <summary>
        /// GetPayItemRQ (621) → 622: the VIP level (the account's own), what the next level needs
        /// on top of it, the packs. Nothing is paid here, so nothing is bought.
        /// </summary>
        private void GetPayItem(GameSession s, GetPayItemRQ rq)
        {
            var dataDir = _world.Settings.DataDir;
            var level = s.Account.Client.Self.VipLevel;
            var next = Math.Min(level + 1, _world.Config.TopVip(dataDir));
            var paid = _world.Config.VipPayNeed(dataDir, level);
            s.Send(622, new GetPayItemRP
            {
                VipLevel = level,
                NextVipLevel = next,
                NextNeed = Math.Max(0, _world.Config.VipPayNeed(dataDir, next) - paid),
                Items = Rules.PayItems(),
                Amount = paid,
                Buys = new List<int>()
            });
        }

        /// <summary>
        /// MonthPayRQ (673) → 674: Remain while a monthly card has days left.
        /// </summary>
        private void MonthPay(GameSession s, MonthPayRQ rq)
        {
            s.Send(674, new MonthPayRP { Remain = s.Account.MonthCardDays > 0 });
        }

        /// <summary>
        /// GetInviteGiftRQ (691) → 692: the activation code (setting invite-code) gives its gift
        /// (323) once per account, Succ 1; any other code, or a second time, Succ 0.
        /// </summary>
        private void InviteGift(GameSession s, GetInviteGiftRQ rq)
        {
            var a = s.Account;
            var ok = !a.InviteGiftGot && (rq.InviteCode ?? string.Empty).Trim() == _world.Settings.InviteCode;
            if (ok)
            {
                a.InviteGiftGot = true;
                s.Send(323, Rules.Grant(a.Client, new[] { Rules.MoneyReward("银两", 20000), Rules.ItemReward(Rules.StoneId, 10) }, true));
            }
            s.Send(692, new GetInviteGiftRP { Succ = ok ? 1 : 0 });
        }

        /// <summary>
        /// VipRQ (814): Action 1 claims the gift of a VIP level reached and not yet claimed (323);
        /// Action 2 → 815, the levels whose gift is still to claim.
        /// </summary>
        private void Vip(GameSession s, VipRQ rq)
        {
            var a = s.Account;
            var dataDir = _world.Settings.DataDir;
            var level = a.Client.Self.VipLevel;
            if (rq.Action == 1)
            {
                var gift = _world.Config.VipGift(dataDir, rq.Level);
                if (gift == null || rq.Level > level)
                {
                    Error(s, 814, "VIP等级不足");
                    return;
                }
                if (!a.VipGiftsGot.Add(rq.Level))
                {
                    Error(s, 814, "该礼包已领取");
                    return;
                }
                var rewards = new List<MessageReward>
                {
                    Rules.MoneyReward("银两", int.Parse(gift.Attribute("Gold").Value)),
                    Rules.ItemReward(int.Parse(gift.Attribute("Gemlevel").Value), 1),
                    Rules.ItemReward(Rules.StoneId, int.Parse(gift.Attribute("Stone").Value))
                };
                var ptg = int.Parse(gift.Attribute("Ptg").Value);
                if (ptg > 0)
                {
                    rewards.Add(Rules.ItemReward(18, ptg));
                }
                s.Send(323, Rules.Grant(a.Client, rewards, true));
                return;
            }
            if (rq.Action == 2)
            {
                var levels = Enumerable.Range(1, Math.Max(0, level))
                    .Where(l => _world.Config.VipGift(dataDir, l) != null && !a.VipGiftsGot.Contains(l)).ToList();
                s.Send(815, new VipGiftListRP { VipLevels = levels });
                return;
            }
            Unhandled(s, 814, " Action " + rq.Action);
        }

        /// <summary>
        /// GetPlayerGiftRQ (816) → the online gift of the next tier (323) once its minutes have
        /// passed since the last one, and 818 with the count and the new time; 10 tiers in all.
        /// </summary>
        private void PlayerGift(GameSession s, GetPlayerGiftRQ rq)
        {
            var client = s.Account.Client;
            var gift = _world.Config.LoginGift(_world.Settings.DataDir, client.Self.GiftCount + 1);
            if (gift == null)
            {
                Error(s, 816, "在线礼包已全部领取");
                return;
            }
            var last = DateTime.ParseExact(client.Self.LastGiftTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (DateTime.Now - last < TimeSpan.FromMinutes(int.Parse(gift.Attribute("time").Value)))
            {
                Error(s, 816, "在线时间未到");
                return;
            }
            var rewards = new List<MessageReward>
            {
                Rules.MoneyReward("银两", int.Parse(gift.Attribute("gold").Value)),
                Rules.MoneyReward("元宝", int.Parse(gift.Attribute("money").Value))
            };
            var item = gift.Attribute("item").Value;
            if (item.StartsWith("item"))
            {
                rewards.Add(Rules.ItemReward(int.Parse(item.Substring(4)), int.Parse(gift.Attribute("itemcount").Value)));
            }
            s.Send(323, Rules.Grant(client, rewards, true));
            client.Self.GiftCount++;
            client.Self.LastGiftTime = Rules.Now();
            s.Send(818, new GetPlayerGiftRP { GiftCount = client.Self.GiftCount, GiftTime = client.Self.LastGiftTime });
        }

        /// <summary>
        /// VitalityGiftRQ (817) → 824 with today's record: Type 0 asks for it, Type 1 claims the
        /// box of a vitality reached (银两 and 强化玄晶, 323) once.
        /// </summary>
        private void Vitality(GameSession s, VitalityGiftRQ rq)
        {
            var a = s.Account;
            var v = Rules.TodaysVitality(a);
            if (rq.Type == 1)
            {
                var box = Array.IndexOf(Rules.VitalityBoxes, rq.Vitality);
                if (box < 0)
                {
                    Unhandled(s, 817, " Vitality " + rq.Vitality);
                    return;
                }
                int[] gots = { v.G10, v.G30, v.G60, v.G100, v.G150 };
                if (gots[box] != 0)
                {
                    Error(s, 817, "该礼包已领取");
                    return;
                }
                if (v.Vitality < rq.Vitality)
                {
                    Error(s, 817, "活跃度不足");
                    return;
                }
                switch (box)
                {
                    case 0:
                        v.G10 = 1;
                        break;
                    case 1:
                        v.G30 = 1;
                        break;
                    case 2:
                        v.G60 = 1;
                        break;
                    case 3:
                        v.G100 = 1;
                        break;
                    default:
                        v.G150 = 1;
                        break;
                }
                s.Send(323, Rules.Grant(a.Client, new[] { Rules.MoneyReward("银两", 1000 * rq.Vitality), Rules.ItemReward(Rules.StoneId, rq.Vitality / 10) }, true));
            }
            else if (rq.Type != 0)
            {
                Unhandled(s, 817, " Type " + rq.Type);
                return;
            }
            s.Send(824, new VitalityGiftRP { Vitality = v });
        }
    }
}
