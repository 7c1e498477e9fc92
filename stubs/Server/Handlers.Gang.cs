// Stand-in for the game server (not the real server's rules): the gang.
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
        /// <summary>
        /// What creating a gang costs (GangPop: "创建帮会需要300元宝"), opening a paid raid and a
        /// strike (GangPage's prompts).
        /// </summary>
        public const int GangCreateMoney = 300;
        public const int GangBossMoney = 200;
        public const int GangInspireMoney = 20;

        /// <summary>
        /// Contribution (and gang experience) of a daily sign-in.
        /// </summary>
        public const int GangSignValue = 20;

        /// <summary>
        /// Silver to the one who opens a raid ("开启后你可立刻获得一定的银两").
        /// </summary>
        public const int GangBossGold = 20000;

        partial void RegisterGang()
        {
            On<GangRQ>(781, Gang);
        }

        /// <summary>
        /// GangRQ (781) by its Action: the lists and the own gang's info need no
        /// gang; the rest is about the player's gang.
        /// </summary>
        private void Gang(GameSession s, GangRQ rq)
        {
            var account = s.Account;
            var gang = _world.FindGang(account.Client.GangId);
            switch (rq.Action)
            {
                case 1:
                    GangCreate(s, rq);
                    return;
                case 2:
                    GangJoin(s, rq);
                    return;
                case 10:
                    // Id 0: the gangs with room (推荐帮会); Id 1: the top list by level.
                    var gangs = rq.Id == 0
                        ? _world.Gangs.Where(g => _world.Members(g).Count < World.GangMaxCount(g)).Take(20)
                        : _world.Gangs.OrderByDescending(g => g.Level).ThenByDescending(g => g.Exp).ThenByDescending(g => _world.Members(g).Count).Take(20);
                    s.Send(789, new GangListRP { Gangs = gangs.Select(g => _world.GangVO(g, account)).ToList(), Type = rq.Id });
                    return;
                case 13:
                    var found = _world.FindGang(rq.Id);
                    s.Send(793, new GangInfoRP { Type = 1, Gang = found != null ? _world.GangVO(found, account) : new GangVO { Id = 0 } });
                    return;
                case (int)GangR.Get:
                    s.Send(793, new GangInfoRP { Type = 0, Gang = gang != null ? _world.GangVO(gang, account) : NoGang(account) });
                    return;
                case 11:
                    var members = gang != null ? _world.Members(gang) : new List<Account>();
                    s.Send(792, new GangMemberListRP { Members = members.Select(GangMember).ToList() });
                    return;
                case (int)GangR.InspireStrike:
                    // Type BeatRank (login): the raid's state; Type 4 (after JoinBossRP): joining it.
                    if (rq.Type == 4 && gang != null && gang.BossOn)
                    {
                        _world.Hit(gang, account, 1);
                    }
                    s.Send(812, _world.BossRanks(gang, account, rq.Type));
                    return;
            }
            if (gang == null)
            {
                Error(s, 781, "你还没有加入帮会");
                return;
            }
            switch (rq.Action)
            {
                case 3:
                    GangQuit(s, gang);
                    break;
                case 4:
                case 5:
                    if (account.GangRight != 1)
                    {
                        Error(s, 781, "帮会管理权限仅限帮会帮主");
                        return;
                    }
                    if (rq.Action == 4)
                    {
                        gang.Power = rq.Id;
                        s.Send(785, new GangEditPowerRP { Succ = 1 });
                    }
                    else
                    {
                        gang.Notice = rq.Notice ?? string.Empty;
                        s.Send(786, new GangEditNoticeRP { Succ = 1 });
                    }
                    break;
                case 6:
                case 7:
                case 8:
                case 16:
                    GangRight(s, gang, rq);
                    break;
                case (int)GangR.Sign0:
                    GangSign(s, gang);
                    break;
                case (int)GangR.Store0:
                    s.Send(794, new GangShopListRP { Items = GangStore() });
                    break;
                case (int)GangService.CONTRIBUTEEXCHANGE:
                    GangExchange(s, rq);
                    break;
                case (int)GangR.Boss:
                case (int)GangR.BossRank:
                    GangBoss(s, gang);
                    break;
                case (int)GangR.Inspire:
                    GangInspire(s, gang);
                    break;
                default:
                    Unhandled(s, 781, string.Format(" Action {0} Type {1}", rq.Action, rq.Type));
                    break;
            }
        }

        /// <summary>
        /// The own-gang info of a player in no gang: an empty gang with no raid.
        /// </summary>
        private static GangVO NoGang(Account account)
        {
            return new GangVO
            {
                Id = account.Client.GangId,
                GangName = string.Empty,
                Notice = string.Empty,
                BossLevel = 20,
                BossBeginTimeStr = "null",
                BossEndTimeStr = "null",
                BossLastTimeStr = "null",
                ServiceTime = Rules.Now()
            };
        }

        private static GangMemberVO GangMember(Account a)
        {
            var self = a.Client.Self;
            return new GangMemberVO
            {
                Id = a.Client.Id,
                Level = self.Level,
                Name = self.Name,
                Power = self.Power,
                Right = a.GangRight,
                GangValue = a.Client.TotalGangValue,
                Host = self
            };
        }

        /// <summary>
        /// Action 1 → 782: 300 元宝 for a new gang with a name not in use.
        /// </summary>
        private void GangCreate(GameSession s, GangRQ rq)
        {
            var account = s.Account;
            var client = account.Client;
            if (client.GangId > 0)
            {
                Error(s, 781, "你已经加入了帮会");
                return;
            }
            if (_world.Gangs.Any(g => g.Name == rq.Name))
            {
                Error(s, 781, "帮会名字已存在");
                return;
            }
            if (client.Money < GangCreateMoney)
            {
                Error(s, 781, "元宝不足");
                return;
            }
            client.Money -= GangCreateMoney;
            var gang = _world.CreateGang(account, rq.Name, rq.Notice);
            s.Send(782, new GangCreateRP { Money = client.Money, Gang = _world.GangVO(gang, account) });
        }

        /// <summary>
        /// Action 2 → 783: a gang with room whose power condition the player meets.
        /// </summary>
        private void GangJoin(GameSession s, GangRQ rq)
        {
            var account = s.Account;
            var gang = _world.FindGang(rq.Id);
            if (account.Client.GangId > 0)
            {
                Error(s, 781, "你已经加入了帮会");
                return;
            }
            if (gang == null)
            {
                Error(s, 781, "帮会不存在");
                return;
            }
            if (account.Client.Self.Power < gang.Power)
            {
                Error(s, 781, "战斗力不足，无法加入该帮会");
                return;
            }
            if (_world.Members(gang).Count >= World.GangMaxCount(gang))
            {
                Error(s, 781, "帮会人数已满");
                return;
            }
            _world.JoinGang(account, gang, 3);
            s.Send(783, new GangJoinRP { Gang = _world.GangVO(gang, account) });
        }

        /// <summary>
        /// Action 3 → 784: the leader hands the gang over first, unless alone in it.
        /// </summary>
        private void GangQuit(GameSession s, Gang gang)
        {
            if (s.Account.GangRight == 1 && _world.Members(gang).Count > 1)
            {
                Error(s, 781, "请先移交帮主再退出帮会");
                return;
            }
            _world.LeaveGang(s.Account);
            s.Send(784, new GangExitRP { Succ = 1 });
        }

        /// <summary>
        /// Actions 6 (appoint a deputy → 787), 7 (hand over the leadership → 788), 8 (kick → 790)
        /// and 16 (remove a deputy → 796) on a member named by Id: the leader's, and a deputy's
        /// kick of a plain member. The member is told by the same reply with Type 1.
        /// </summary>
        private void GangRight(GameSession s, Gang gang, GangRQ rq)
        {
            var account = s.Account;
            var target = _world.Members(gang).FirstOrDefault(a => a.Client.Id == rq.Id);
            if (target == null || target == account)
            {
                Error(s, 781, "该玩家不是本帮成员");
                return;
            }
            var allowed = account.GangRight == 1 || (rq.Action == 8 && account.GangRight == 2 && target.GangRight == 3);
            if (!allowed)
            {
                Error(s, 781, "你没有这个权限");
                return;
            }
            var told = target.Session;
            switch (rq.Action)
            {
                case 6:
                    target.GangRight = 2;
                    s.Send(787, new GangUpRightRP { Succ = 1, Type = 0 });
                    if (told != null)
                    {
                        told.Send(787, new GangUpRightRP { Succ = 1, Type = 1 });
                    }
                    break;
                case 7:
                    target.GangRight = 1;
                    account.GangRight = 3;
                    s.Send(788, new GangChangeMasterRP { Succ = 1, Type = 0 });
                    if (told != null)
                    {
                        told.Send(788, new GangChangeMasterRP { Succ = 1, Type = 1 });
                    }
                    break;
                case 8:
                    _world.LeaveGang(target);
                    s.Send(790, new GangKickedRP { Type = 0 });
                    if (told != null)
                    {
                        told.Send(790, new GangKickedRP { Type = 1 });
                    }
                    break;
                case 16:
                    target.GangRight = 3;
                    s.Send(796, new GangDownRightRP { Succ = 1, Type = 0 });
                    if (told != null)
                    {
                        told.Send(796, new GangDownRightRP { Succ = 1, Type = 1 });
                    }
                    break;
            }
        }

        /// <summary>
        /// GangR.Sign0 → 791: once a day, contribution for the member and experience for the
        /// gang (its level rises at each 1000·level, up to 10).
        /// </summary>
        private void GangSign(GameSession s, Gang gang)
        {
            var account = s.Account;
            var client = account.Client;
            var today = DateTime.Today.ToString("yyyy-MM-dd");
            if (account.GangSignDay == today)
            {
                Error(s, 781, "今天已签到，无法重复签到");
                return;
            }
            account.GangSignDay = today;
            Rules.TodaysVitality(account).GangSignCount++;
            client.GangValue += GangSignValue;
            client.TotalGangValue += GangSignValue;
            gang.Exp += GangSignValue;
            while (gang.Level < 10 && gang.Exp >= World.GangNextExp(gang))
            {
                gang.Exp -= World.GangNextExp(gang);
                gang.Level++;
            }
            s.Send(791, new GangSignRP
            {
                Exp = (int)client.Self.Exp,
                Gold = client.Gold,
                Level = client.Self.Level,
                GangLevel = gang.Level,
                GangValue = client.GangValue,
                TotalGangValue = client.TotalGangValue
            });
        }

        /// <summary>
        /// The gang store: goods priced in contribution, each under its item id (the client sends
        /// it back as the exchange's Id).
        /// </summary>
        private static List<Item> GangStore()
        {
            var items = new List<Item> { Rules.GoodsItem(17, 5, 50), Rules.GoodsItem(18, 1, 100), Rules.GoodsItem(1, 1, 80), Rules.GoodsItem(2, 1, 200) };
            foreach (var item in items)
            {
                item.Guid = item.Id.ToString();
            }
            return items;
        }

        /// <summary>
        /// GangService.CONTRIBUTEEXCHANGE → the goods (323), then the contribution left (795).
        /// </summary>
        private void GangExchange(GameSession s, GangRQ rq)
        {
            var client = s.Account.Client;
            var item = GangStore().FirstOrDefault(i => i.Id == rq.Id);
            if (item == null)
            {
                Error(s, 781, "没有这件商品");
                return;
            }
            if (client.GangValue < item.Price)
            {
                Error(s, 781, "贡献不足");
                return;
            }
            client.GangValue -= item.Price;
            s.Send(323, Rules.Give(client, new[] { item }, new Equip[0], 0, 0));
            s.Send(795, new GangShopBuyRP { GangValue = client.GangValue });
        }

        /// <summary>
        /// GangR.Boss / GangR.BossRank (Type 1) → 812 Type 1 with the player's hit. With no raid
        /// running, the leader or a deputy opens one (free once a week, else 200 元宝, twice a
        /// day), gets GangBossGold silver (323), and the members online are told (JoinBossRP, 820)
        /// so they join it.
        /// </summary>
        private void GangBoss(GameSession s, Gang gang)
        {
            var account = s.Account;
            var client = account.Client;
            if (!gang.BossOn)
            {
                World.BossCounts(gang);
                if (account.GangRight != 1 && account.GangRight != 2)
                {
                    Error(s, 781, "只有帮主和副帮主可以开启匈奴入侵");
                    return;
                }
                if (gang.BossDayMax <= 0)
                {
                    Error(s, 781, "今日挑战次数已用尽");
                    return;
                }
                if (gang.BossWeekFree > 0)
                {
                    gang.BossWeekFree--;
                }
                else if (client.Money < GangBossMoney)
                {
                    Error(s, 781, "元宝不足");
                    return;
                }
                else
                {
                    s.Send(323, Rules.Give(client, new Item[0], new Equip[0], GangBossMoney, 0));
                }
                gang.BossDayMax--;
                _world.OpenRaid(gang);
                s.Send(323, Rules.Grant(client, new[] { Rules.MoneyReward("银两", GangBossGold) }, true));
                foreach (var member in _world.Members(gang).Where(a => a != account && a.Session != null))
                {
                    member.Session.Send(820, new JoinBossRP { On = true });
                }
            }
            _world.Hit(gang, account, 1);
            s.Send(812, _world.BossRanks(gang, account, 1));
        }

        /// <summary>
        /// GangR.Inspire → 819: a strike (20 元宝, five a raid) hits at once for 24 hits, shown by
        /// 812 Type GangR.BinRank.
        /// </summary>
        private void GangInspire(GameSession s, Gang gang)
        {
            var account = s.Account;
            var client = account.Client;
            GangBossRankVO own;
            if (!gang.BossOn || !gang.Ranks.TryGetValue(client.Id, out own))
            {
                Error(s, 781, "匈奴入侵未开启");
                return;
            }
            if (own.PlusCount >= 5)
            {
                Error(s, 781, "已达到最大强击次数");
                return;
            }
            if (client.Money < GangInspireMoney)
            {
                Error(s, 781, "元宝不足");
                return;
            }
            s.Send(323, Rules.Give(client, new Item[0], new Equip[0], GangInspireMoney, 0));
            own.PlusCount++;
            _world.Hit(gang, account, 24);
            s.Send(819, new GangPlusRP { PlusCount = own.PlusCount });
            s.Send(812, _world.BossRanks(gang, account, (int)GangR.BinRank));
        }
    }
}
