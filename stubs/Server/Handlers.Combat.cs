// Stand-in for the game server (not the real server's rules): combat and maps — the auto fight
// on the current map (301, the fight in Combat.cs), its rewards and the player's update (330),
// map bosses and their sweep, boss attempts (411), changing map (821), quick and offline combat
// (303, 721) and chat (360).
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;

namespace ServerStub
{
    public partial class Settings
    {
        /// <summary>
        /// combat-wait: milliseconds of search before the next fight (Combat1RP.NextSTime).
        /// </summary>
        public int CombatWait = 3000;

        /// <summary>
        /// drop-every: every n-th won fight drops an equip.
        /// </summary>
        public int DropEvery = 4;

        /// <summary>
        /// offline-minutes: minutes away after which the next login brings an offline-combat
        /// report (LoginRP.OfflineCombat).
        /// </summary>
        public int OfflineMinutes = 10;
    }

    public partial class Account
    {
        // The auto fights so far, for the statistics (Combat1RP.Avg*, WinRate).
        public int Fights;
        public int Wins;
        public long FightGold;
        public long FightExp;
        public long FightSeconds;

        /// <summary>
        /// The last fight request (the auto fight runs all the time the player is online); the
        /// time away from it is fought offline.
        /// </summary>
        public DateTime LastFight;
    }

    public partial class Handlers
    {
        /// <summary>
        /// Reply codes of the fight (MsgId).
        /// </summary>
        private const short Combat1Reply = (short)MsgId.S2C_COM1;
        private const short QuickCombatReply = (short)MsgId.S2C_QUICKCOM;

        /// <summary>
        /// Item 21, the boss ticket (首领挑战券).
        /// </summary>
        public const int BossTicketId = 21;

        /// <summary>
        /// A quick combat lasts two hours.
        /// </summary>
        public const int QuickCombatMs = 2 * 3600 * 1000;

        /// <summary>
        /// Offline combat counts at most eight hours.
        /// </summary>
        public const int MaxOfflineMs = 8 * 3600 * 1000;

        partial void RegisterCombat()
        {
            On<Combat1RQ>(301, Combat1);
            On<CharInfoUpdateRQ>(330, CharInfoUpdate);
            On<QuickCombatRQ>(303, QuickCombat);
            On<OfflineCombatRQ>(721, OfflineCombat);
            On<BossCountAddRQ>(411, BossCountAdd);
            On<ChangeMapRQ>(821, ChangeMap);
            On<ChatRQ>(360, Chat);
        }

        /// <summary>
        /// A fight with another player (Combat1RQ.PlayerId); the PVP area answers it (S2C_PVP1)
        /// and sets handled.
        /// </summary>
        partial void Combat1Pvp(GameSession s, Combat1RQ rq, ref bool handled);

        /// <summary>
        /// Combat1RQ (301) → S2C_COM1: a fight on the current map, or with a map's boss (BossId),
        /// or a boss sweep (IsQuick); with a player (PlayerId) it is the PVP area's.
        /// </summary>
        private void Combat1(GameSession s, Combat1RQ rq)
        {
            var account = s.Account;
            account.LastFight = DateTime.Now;
            if (rq.PlayerId != 0)
            {
                var handled = false;
                Combat1Pvp(s, rq, ref handled);
                if (!handled)
                {
                    Unhandled(s, 301, " PlayerId");
                }
                return;
            }
            var client = account.Client;
            var self = client.Self;
            var boss = rq.BossId > 0;
            var rp = new Combat1RP { NextSTime = _world.Settings.CombatWait, IsBoss = boss ? 1 : 0, IsQuick = rq.IsQuick };
            if (!boss)
            {
                rp.MapId = rq.MapId >= 1 && rq.MapId <= client.TopMap ? rq.MapId : client.Map;
                bool won;
                var result = Combat.Fight(Combat.Side(_world, client, self.NormalSeq, 0),
                    new List<Fighter> { Combat.Monster(_world, rp.MapId, false, 3) }, out won);
                rp.Result = result;
                rp.Succ = 1;
                if (won)
                {
                    Reward(account, rp, Combat.MapLevel(_world, rp.MapId), false);
                }
                Count(account, rp);
                s.Send(Combat1Reply, rp);
                return;
            }
            // A boss: one attempt, the map's own boss, only up to the top map.
            Statistics(account, rp);
            rp.MapId = rq.BossId;
            if (rq.BossId > client.TopMap || self.BossCount + self.VipBossCount <= 0)
            {
                rp.Succ = 0;
                rp.BossCount = self.BossCount;
                rp.VipBossCount = self.VipBossCount;
                s.Send(Combat1Reply, rp);
                return;
            }
            if (rq.IsQuick && (self.VipLevel < 1 || rq.BossId >= client.TopMap))
            {
                Error(s, 301, self.VipLevel < 1 ? "VIP1开启扫荡" : "只能扫荡已通关的首领");
                return;
            }
            if (self.BossCount > 0)
            {
                self.BossCount--;
            }
            else
            {
                self.VipBossCount--;
            }
            Rules.TodaysVitality(account).BossCount++;
            rp.BossCount = self.BossCount;
            rp.VipBossCount = self.VipBossCount;
            rp.Succ = 1;
            var level = Combat.MapLevel(_world, rq.BossId) + 5;
            bool bossWon;
            rp.Result = Combat.Fight(Combat.Side(_world, client, self.BossSeq, 0),
                new List<Fighter> { Combat.Monster(_world, rq.BossId, true, 3) }, out bossWon);
            if (rq.IsQuick)
            {
                // A sweep is a won fight that is not played back.
                bossWon = true;
                rp.Result.Rounds.Clear();
            }
            if (bossWon)
            {
                Reward(account, rp, level, true);
                var next = Math.Min(rq.BossId + 1, Combat.MaxMap);
                rp.MapId = next;
                if (next > client.TopMap)
                {
                    client.TopMap = next;
                    client.Map = next;
                }
            }
            s.Send(Combat1Reply, rp);
            if (bossWon)
            {
                // The boss's 强化玄晶 reach the bag (no float: the fight's log or the sweep's
                // summary tells them); a sweep's silver (the client adds a fight's own after its
                // playback) and experience reach the screen at once.
                s.Send(323, new GetItemRP
                {
                    Type = 0,
                    Items = new List<Item> { Rules.AddItems(client, Rules.StoneId, 0) },
                    Gold = rq.IsQuick ? rp.Result.Gold + rp.Sold : 0,
                    show = false
                });
                if (rq.IsQuick)
                {
                    s.Send(331, new PlayerInfoUpdateRP { NewPlayer = self });
                }
            }
        }

        /// <summary>
        /// A won fight's silver, experience (levels gained), 强化玄晶 for a boss and, on every
        /// n-th win (every boss), an equip of the monster's level.
        /// </summary>
        private void Reward(Account account, Combat1RP rp, int level, bool boss)
        {
            var client = account.Client;
            var self = client.Self;
            var result = rp.Result;
            var factor = boss ? 5 : 1;
            result.Gold = factor * FightGold(level);
            result.Exp = factor * FightExp(level);
            result.Stone = boss ? 2 + level / 5 : 0;
            AddExp(self, result.Exp);
            client.Gold += result.Gold;
            if (boss)
            {
                Rules.AddItems(client, Rules.StoneId, result.Stone);
            }
            // A character's first win always drops, a weapon, which the new-player guide then has
            // the player wear.
            var first = account.Wins == 0;
            if (boss || first || (account.Wins + 1) % Math.Max(1, _world.Settings.DropEvery) == 0)
            {
                var equip = DropEquip(self, level, boss, first);
                int sold;
                rp.DropEquip = KeepOrSell(client, equip, out sold);
                rp.Sold = sold;
            }
            Rules.UpdatePlayer(self, client);
        }

        private static int FightGold(int level)
        {
            return 20 + 10 * level + Rules.Dice.Next(2 * level + 1);
        }

        private static int FightExp(int level)
        {
            return 10 + 5 * level;
        }

        /// <summary>
        /// A dropped equip of a random slot type (the first win's, a weapon): white to purple, a
        /// boss's green to orange.
        /// </summary>
        private static Equip DropEquip(Player self, int level, bool boss, bool weapon)
        {
            var types = (EQUIP_TYPE[])Enum.GetValues(typeof(EQUIP_TYPE));
            var type = weapon ? EQUIP_TYPE.MAIN_HAND : types[Rules.Dice.Next(types.Length)];
            return Rules.NewEquip(type, self.Career, level, boss ? 2 + Rules.Dice.Next(3) : Rules.Dice.Next(4));
        }

        /// <summary>
        /// Puts a dropped equip in the bag, or sells it at once (sold = its silver, added to the
        /// account) when the bag is full or the combat settings sell it; the slot it is shown in
        /// (Id 0 when sold).
        /// </summary>
        private static ESlot KeepOrSell(Client client, Equip equip, out int sold)
        {
            sold = 0;
            var slot = AutoSold(client, equip) ? null : Rules.ToBag(client, equip);
            if (slot == null)
            {
                sold = Rules.SellPrice(equip);
                client.Gold += sold;
                slot = new ESlot { Id = 0, HId = string.Empty, Equip = equip };
            }
            return slot;
        }

        /// <summary>
        /// The combat settings' auto sale: Sell0..Sell3 by quality (white..purple), Sell4 for
        /// another career's equips.
        /// </summary>
        private static bool AutoSold(Client client, Equip equip)
        {
            var sells = new[] { client.Sell0, client.Sell1, client.Sell2, client.Sell3 };
            if (equip.VA.Count < sells.Length && sells[equip.VA.Count] == 1)
            {
                return true;
            }
            return client.Sell4 == 1 && equip.Limit != 0 && equip.Limit != client.Self.Career;
        }

        /// <summary>
        /// Experience, with the levels it reaches.
        /// </summary>
        private static void AddExp(Player self, int exp)
        {
            self.Exp += exp;
            while (self.Exp >= Rules.LevelExp(self.Level))
            {
                self.Exp -= Rules.LevelExp(self.Level);
                self.Level++;
            }
        }

        /// <summary>
        /// Seconds a fight takes on the client: its turns (1.2 s each) and the search after it.
        /// </summary>
        private int FightSeconds(Combat1Result result)
        {
            return Math.Max(1, result.Rounds.Sum(r => r.Turns.Count) * 6 / 5 + _world.Settings.CombatWait / 1000);
        }

        /// <summary>
        /// The auto fights of a span of time on the current map, summed up as the quick-combat
        /// report: wins, silver (with the auto-sold drops), experience and levels, the drops by
        /// quality (VA count) kept in the bag or sold.
        /// </summary>
        private QuickCombatRP FightFor(Account account, int ms, int type)
        {
            var client = account.Client;
            var self = client.Self;
            var rp = new QuickCombatRP
            {
                TimeCost = ms,
                Gained = new List<ESlot>(),
                Droped = new Dictionary<int, int>(),
                Sold = new Dictionary<int, int>(),
                BeforeLevel = self.Level,
                Type = type
            };
            for (var q = 0; q <= 4; q++)
            {
                rp.Droped[q] = 0;
                rp.Sold[q] = 0;
            }
            var level = Combat.MapLevel(_world, client.Map);
            var side = Combat.Side(_world, client, self.NormalSeq, 0);
            var monster = new List<Fighter> { Combat.Monster(_world, client.Map, false, 3) };
            for (long seconds = 0; seconds < ms / 1000; rp.Total++)
            {
                bool won;
                var result = Combat.Fight(side, monster, out won);
                seconds += FightSeconds(result);
                if (!won)
                {
                    continue;
                }
                rp.Win++;
                var gold = FightGold(level);
                var exp = FightExp(level);
                rp.Gold += gold;
                rp.Exp += exp;
                client.Gold += gold;
                AddExp(self, exp);
                if (rp.Win % Math.Max(1, _world.Settings.DropEvery) == 0)
                {
                    var equip = DropEquip(self, level, false, false);
                    int sold;
                    var slot = KeepOrSell(client, equip, out sold);
                    rp.Droped[equip.VA.Count]++;
                    rp.Sold[equip.VA.Count] += sold;
                    rp.Gold += sold;
                    if (sold == 0)
                    {
                        rp.Gained.Add(slot);
                    }
                }
            }
            Rules.UpdatePlayer(self, client);
            rp.NowLevel = self.Level;
            rp.Money = client.Money;
            return rp;
        }

        /// <summary>
        /// Counts an auto fight into the statistics.
        /// </summary>
        private void Count(Account account, Combat1RP rp)
        {
            account.Fights++;
            if (rp.Result.Gold > 0)
            {
                account.Wins++;
            }
            account.FightGold += rp.Result.Gold;
            account.FightExp += rp.Result.Exp;
            account.FightSeconds += FightSeconds(rp.Result);
            Statistics(account, rp);
        }

        /// <summary>
        /// The statistics of the auto fights so far (CombatStatistic): silver and experience a
        /// fight, seconds a fight, fights an hour, wins in percent.
        /// </summary>
        private static void Statistics(Account account, Combat1RP rp)
        {
            if (account.Fights == 0)
            {
                return;
            }
            rp.AvgGold = (int)(account.FightGold / account.Fights);
            rp.AvgExp = (int)(account.FightExp / account.Fights);
            rp.AvgTime = (int)Math.Max(1, account.FightSeconds / account.Fights);
            rp.AvgCount = 3600 / rp.AvgTime;
            rp.WinRate = account.Wins * 100 / account.Fights;
        }

        /// <summary>
        /// CharInfoUpdateRQ (330) → 331: the player as it stands (attributes recomputed).
        /// </summary>
        private void CharInfoUpdate(GameSession s, CharInfoUpdateRQ rq)
        {
            var client = s.Account.Client;
            Rules.UpdatePlayer(client.Self, client);
            s.Send(331, new PlayerInfoUpdateRP { NewPlayer = client.Self });
        }

        /// <summary>
        /// QuickCombatRQ (303) → S2C_QUICKCOM: two hours of fights at once, for 30 元宝 and 20
        /// more for each one bought today, as many a day as the VIP level allows.
        /// </summary>
        private void QuickCombat(GameSession s, QuickCombatRQ rq)
        {
            var client = s.Account.Client;
            var self = client.Self;
            _world.Config.LoadCombatTables(_world.Settings.DataDir);
            int limit;
            _world.Config.VipQuickBuys.TryGetValue(self.VipLevel, out limit);
            if (self.QuickBattleCount >= limit)
            {
                Error(s, 303, "今日快速战斗次数已用完");
                return;
            }
            var cost = 30 + 20 * self.QuickBattleCount;
            if (client.Money < cost)
            {
                Error(s, 303, "元宝不足");
                return;
            }
            client.Money -= cost;
            self.QuickBattleCount++;
            Rules.TodaysVitality(s.Account).QuickCombatCount++;
            var rp = FightFor(s.Account, QuickCombatMs, 1);
            rp.MoneyChanged = 1;
            s.Send(QuickCombatReply, rp);
        }

        /// <summary>
        /// LoginRP.OfflineCombat: 1 when the account has been away from fighting for
        /// offline-minutes or more.
        /// </summary>
        private int OfflineCombatDue(Account account)
        {
            return account.LastFight != default(DateTime) && (DateTime.Now - account.LastFight).TotalMinutes >= _world.Settings.OfflineMinutes ? 1 : 0;
        }

        /// <summary>
        /// OfflineCombatRQ (721) → S2C_QUICKCOM (Type 0): the fights of the time away (at most
        /// eight hours), once.
        /// </summary>
        private void OfflineCombat(GameSession s, OfflineCombatRQ rq)
        {
            var account = s.Account;
            if (OfflineCombatDue(account) == 0)
            {
                Error(s, 721, "没有离线战斗");
                return;
            }
            var ms = (int)Math.Min(MaxOfflineMs, (DateTime.Now - account.LastFight).TotalMilliseconds);
            account.LastFight = DateTime.Now;
            s.Send(QuickCombatReply, FightFor(account, ms, 0));
        }

        /// <summary>
        /// BossCountAddRQ (411) → 412: one more boss attempt, for a 首领挑战券 (UseItem 1; the bag's
        /// count goes down by a 323 of Type 1) or for 50 元宝 and 50 more for each one bought
        /// today (at most 300), as many a day as the VIP level allows.
        /// </summary>
        private void BossCountAdd(GameSession s, BossCountAddRQ rq)
        {
            var client = s.Account.Client;
            var self = client.Self;
            if (rq.UseItem == 1)
            {
                if (Rules.ItemCount(client, BossTicketId) <= 0)
                {
                    Error(s, 411, "没有首领挑战券");
                    return;
                }
                var ticket = Rules.AddItems(client, BossTicketId, -1);
                s.Send(323, new GetItemRP { Type = 1, Items = new List<Item> { new Item { Id = ticket.Id, Name = ticket.Name, Desc = ticket.Desc, Count = -1, Guid = ticket.Guid, Discount = 100 } } });
            }
            else
            {
                _world.Config.LoadCombatTables(_world.Settings.DataDir);
                int limit;
                _world.Config.VipBossBuys.TryGetValue(self.VipLevel, out limit);
                if (self.BossCountBuy >= limit)
                {
                    Error(s, 411, "今日购买次数已用完，提升VIP等级可增加购买次数");
                    return;
                }
                var cost = Math.Min(300, 50 + 50 * self.BossCountBuy);
                if (client.Money < cost)
                {
                    Error(s, 411, "元宝不足");
                    return;
                }
                client.Money -= cost;
                self.BossCountBuy++;
            }
            self.BossCount++;
            s.Send(412, new BossCountAddRP { BossCount = self.BossCount, VipBossCount = self.VipBossCount, BossCountBuy = self.BossCountBuy, Money = client.Money });
        }

        /// <summary>
        /// ChangeMapRQ (821) → 822: any map up to the top map reached.
        /// </summary>
        private void ChangeMap(GameSession s, ChangeMapRQ rq)
        {
            var client = s.Account.Client;
            if (rq.MapId < 1 || rq.MapId > client.TopMap)
            {
                Error(s, 821, "该地图尚未开启");
                return;
            }
            client.Map = rq.MapId;
            s.Send(822, new ChangeMapRP { MapId = rq.MapId });
        }

        /// <summary>
        /// ChatRQ (360) → 361 to every account online (the sender too): "name: text", bad words
        /// masked.
        /// </summary>
        private void Chat(GameSession s, ChatRQ rq)
        {
            if (string.IsNullOrEmpty(rq.Content))
            {
                return;
            }
            Rules.TodaysVitality(s.Account).ChatCount++;
            var line = new ChatRP { Content = string.Format("{0}: {1}", s.Account.Client.Self.Name, DFAFilter.Filter(rq.Content)) };
            foreach (var account in _world.Characters())
            {
                if (account.Session != null && !account.Session.Closed)
                {
                    account.Session.Send(361, line);
                }
            }
        }
    }
}
