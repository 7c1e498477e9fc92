// Stand-in for the game server (not the real server's rules): 九州宝地 (MineRQ 833 by Type), the
// dig tick (push 843) and the end of a dig (832, also pushed when the pickaxes run out or the
// place is robbed).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Assets.Game.Message;
using Assets.Game.Prototype;

namespace ServerStub
{
    public partial class Handlers
    {
        partial void RegisterMining()
        {
            On<MineRQ>(833, Mine);
        }

        private void Mine(GameSession s, MineRQ rq)
        {
            var a = s.Account;
            Rules.PicksBack(a);
            switch (rq.Type)
            {
                case 1:
                    OrderFight(s, rq);
                    break;
                case 2:
                    if (rq.Pid == 0)
                    {
                        StartDig(s, rq.MineId);
                    }
                    else
                    {
                        RobPlace(s, rq);
                    }
                    break;
                case 3:
                    s.Send(836, new MineRP
                    {
                        MCount = a.Picks,
                        PNums = new List<int> { Miners(6).Count, Miners(7).Count, Miners(8).Count },
                        LastPKTime = a.LastPkTime,
                        ServerTime = Rules.NowMs(),
                        TodayCount = a.PickBuys,
                        MineId = a.DigMine
                    });
                    break;
                case 4:
                    var here = a.DigMine == rq.MineId;
                    s.Send(837, new Mine2RP
                    {
                        HasP = here,
                        ChestCount = here ? a.DigChest : 0,
                        MiningCount = here ? a.DigCount : 0,
                        LastMiningTime = here ? a.DigTime : Rules.NowMs(),
                        ServerTime = Rules.NowMs()
                    });
                    break;
                case 5:
                    s.Send(839, new Mine3RP { MineInfo = new MineInfo { miners = Miners(rq.MineId).ToDictionary(m => m.Client.Id, Miner) } });
                    break;
                case 6:
                    BuyPicks(s);
                    break;
                case 7:
                    OpenMineChest(s, rq);
                    break;
                case 8:
                    StartDig(s, rq.MineId);
                    break;
                case 9:
                    ResetPkCool(s);
                    break;
                case 10:
                    s.Send(832, EndDig(a, 0, null));
                    break;
                default:
                    Unhandled(s, 833, " Type " + rq.Type);
                    break;
            }
        }

        /// <summary>
        /// MineRQ Type 7 (open a chest from the bag) belongs to the bag's handlers; unanswered
        /// there, it gets the ErrorRp naming it.
        /// </summary>
        private void OpenMineChest(GameSession s, MineRQ rq)
        {
            var handled = false;
            OpenChest(s, rq, ref handled);
            if (!handled)
            {
                Unhandled(s, 833, " Type 7");
            }
        }

        partial void OpenChest(GameSession s, MineRQ rq, ref bool handled);

        /// <summary>
        /// The accounts digging at a mine.
        /// </summary>
        private List<Account> Miners(int mineId)
        {
            return _world.Characters().Where(a => a.DigMine == mineId).ToList();
        }

        private Miner Miner(Account a)
        {
            var self = a.Client.Self;
            var gang = _world.FindGang(a.Client.GangId);
            return new Miner
            {
                cid = a.Client.Id,
                level = self.Level,
                gold = a.DigGold,
                name = self.Name,
                mineCount = a.Picks,
                mineType = a.DigMine <= 5 ? 1 : 2,
                mineId = a.DigMine,
                miningCount = a.DigCount,
                chestCount = a.DigChest,
                lastMiningTime = a.DigTime,
                lastOrderTime = a.LastPkTime,
                career = self.Career,
                gender = self.Gender,
                power = self.Power,
                gangName = gang != null ? gang.Name : string.Empty
            };
        }

        /// <summary>
        /// Type 8 (a normal mine) or Type 2 without Pid (a free place in a contested mine) → 842:
        /// the dig starts there (a dig elsewhere ends without a result); a contested mine's
        /// occupants are sent again (839).
        /// </summary>
        private void StartDig(GameSession s, int mineId)
        {
            var a = s.Account;
            if (mineId < 1 || mineId > 8)
            {
                Error(s, 833, "没有这个宝藏");
                return;
            }
            if (mineId <= 5 && a.Client.Self.Level < Rules.MineLevels[mineId])
            {
                Error(s, 833, string.Format("{0}级之后才能在该宝藏挖宝", Rules.MineLevels[mineId]));
                return;
            }
            if (a.Picks <= 0)
            {
                Error(s, 833, "矿镐数量不足");
                return;
            }
            if (a.DigMine != mineId)
            {
                if (mineId > 5 && Miners(mineId).Count >= Rules.MinePlaces(mineId))
                {
                    Error(s, 833, "该宝藏已没有空位");
                    return;
                }
                BeginDig(a, mineId);
            }
            s.Send(842, new Mine6RP { Mok = true });
            if (mineId > 5)
            {
                s.Send(839, new Mine3RP { MineInfo = new MineInfo { miners = Miners(mineId).ToDictionary(m => m.Client.Id, Miner) } });
            }
        }

        private void BeginDig(Account a, int mineId)
        {
            EndDig(a, 0, null);
            a.DigMine = mineId;
            a.DigTime = Rules.NowMs();
            var period = _world.Settings.DigTick * 1000;
            Timer timer = null;
            timer = new Timer(_ => Dig(a, timer), null, period, period);
            a.DigTimer = timer;
        }

        /// <summary>
        /// One dig: a pickaxe spent, the mine's silver (kept at once), every 40th dig (chest-digs)
        /// a chest into the bag, both told with 323 (no float text: the dig's own pop shows them);
        /// push 843, and when no pickaxe is left the end (push 832 Type 1).
        /// </summary>
        private void Dig(Account a, Timer timer)
        {
            lock (_world.Lock)
            {
                if (a.DigTimer != timer || a.DigMine == 0)
                {
                    return;
                }
                a.Picks--;
                a.DigCount++;
                a.DigTime = Rules.NowMs();
                var gold = Rules.DigGold(a.DigMine, a.Client.Self.Level);
                a.DigGold += gold;
                var got = Rules.Grant(a.Client, new[] { Rules.MoneyReward("银两", gold) }, false);
                var chests = 0;
                if (a.DigCount % _world.Settings.ChestDigs == 0)
                {
                    chests = 1;
                    a.DigChest++;
                    Rules.AddItems(a.Client, Rules.ChestId(a.DigMine), 1);
                    got.Items.Add(Rules.BagItem(Rules.ChestId(a.DigMine), 1));
                }
                Push(a, 323, got);
                Push(a, 843, new Mine7RP { MineCount = a.Picks, AddChestCount = chests });
                if (a.Picks <= 0)
                {
                    Push(a, 832, EndDig(a, 1, null));
                    Push(a, 825, new GetRemindRP { Type = 2, Ok = true });
                }
            }
        }

        private static void Push(Account a, short code, Response rp)
        {
            if (a.Session != null)
            {
                a.Session.Send(code, rp);
            }
        }

        /// <summary>
        /// Ends the account's dig: its totals as TotalMiningRP (Type 0 left, 1 pickaxes used up,
        /// 2 robbed by pkName), and the place is free.
        /// </summary>
        private static TotalMiningRP EndDig(Account a, int type, string pkName)
        {
            var rp = new TotalMiningRP
            {
                MiningCount = a.DigCount,
                TotalGold = a.DigGold,
                TotalChest = a.DigChest,
                MineId = a.DigMine,
                Type = type,
                PkName = pkName
            };
            if (a.DigTimer != null)
            {
                a.DigTimer.Dispose();
                a.DigTimer = null;
            }
            a.DigMine = 0;
            a.DigCount = 0;
            a.DigGold = 0;
            a.DigChest = 0;
            return rp;
        }

        /// <summary>
        /// Type 1 (MineId, Pid) → 834: a challenge of an occupant, fought when the combat page's
        /// countdown ends; refused during the 10-minute cooldown.
        /// </summary>
        private void OrderFight(GameSession s, MineRQ rq)
        {
            var a = s.Account;
            if (Rules.NowMs() - a.LastPkTime < Rules.PkCoolMs)
            {
                Error(s, 833, "挑战冷却中，请稍后再来");
                return;
            }
            var opponent = Miners(rq.MineId).FirstOrDefault(m => m.Client.Id == rq.Pid);
            if (opponent == null || opponent == a)
            {
                Error(s, 833, "对方已不在该宝藏");
                return;
            }
            a.OrderPid = rq.Pid;
            a.OrderMine = rq.MineId;
            s.Send(834, new OrderMiningRP { OrderOk = true });
        }

        /// <summary>
        /// Type 2 with Pid, after the ordered challenge: the fight (307 for the combat page), then
        /// 835. A win takes the opponent's place (the robbed one gets push 832 Type 2 naming the
        /// winner, and a mail without rewards saying so, read at the mail box's next 631) and
        /// starts the winner's dig there.
        /// </summary>
        private void RobPlace(GameSession s, MineRQ rq)
        {
            var a = s.Account;
            if (a.OrderPid == 0 || a.OrderPid != rq.Pid || a.OrderMine != rq.MineId)
            {
                Error(s, 833, "请先挑战该位置");
                return;
            }
            a.OrderPid = 0;
            a.OrderMine = 0;
            a.LastPkTime = Rules.NowMs();
            var opponent = _world.Characters().FirstOrDefault(m => m.Client.Id == rq.Pid);
            var win = MineFight(s, a, opponent);
            if (win)
            {
                if (opponent.DigMine == rq.MineId)
                {
                    Push(opponent, 832, EndDig(opponent, 2, a.Client.Self.Name));
                    Push(opponent, 825, new GetRemindRP { Type = 2, Ok = true });
                    opponent.AddMail(string.Format("你在九州宝地的挖宝位置被{0}夺走，挖宝结束。", a.Client.Self.Name), new List<MessageReward>());
                }
                if (a.DigMine != rq.MineId && Miners(rq.MineId).Count < Rules.MinePlaces(rq.MineId))
                {
                    BeginDig(a, rq.MineId);
                }
            }
            s.Send(835, new MineFightRP { Win = win, type = 0 });
        }

        /// <summary>
        /// The fight for a place, played on the combat page as a PVP fight (307); the client
        /// reads Gold > 0 as a win (a place is all it gains, so 1).
        /// </summary>
        private bool MineFight(GameSession s, Account a, Account opponent)
        {
            bool won;
            var result = Combat.Pvp(_world, a.Client, opponent.Client, out won);
            result.Gold = won ? 1 : 0;
            s.Send(307, new Pvp1RP
            {
                NextSTime = _world.Settings.CombatWait,
                Result = result,
                Succ = 1,
                PvpCount = a.Client.Self.PvpCount,
                VipPvpCount = a.Client.Self.VipPvpCount
            });
            return won;
        }

        /// <summary>
        /// Type 6 → 323 (the 元宝 spent) and 840: 50 pickaxes for 80/150/200/250/300 元宝 by
        /// today's purchases.
        /// </summary>
        private void BuyPicks(GameSession s)
        {
            var a = s.Account;
            var price = Rules.PickPrices[Math.Min(a.PickBuys, Rules.PickPrices.Length - 1)];
            if (a.Client.Money < price)
            {
                Error(s, 833, "元宝不足");
                return;
            }
            s.Send(323, Rules.Give(a.Client, new Item[0], new Equip[0], price, 0));
            a.Picks += 50;
            a.PickBuys++;
            s.Send(840, new Mine4RP { MineCount = 50, TodayCount = a.PickBuys });
        }

        /// <summary>
        /// Type 9 → 323 (the 元宝 spent) and 841: the challenge cooldown cleared for 10 元宝 (5
        /// with less than 5 minutes left), as RobMiningPop asks.
        /// </summary>
        private void ResetPkCool(GameSession s)
        {
            var a = s.Account;
            var left = Rules.PkCoolMs - (Rules.NowMs() - a.LastPkTime);
            if (left <= 0)
            {
                s.Send(841, new Mine5RP { ClearOk = true });
                return;
            }
            var price = left >= 5 * 60 * 1000 ? 10 : 5;
            if (a.Client.Money < price)
            {
                Error(s, 833, "元宝不足");
                return;
            }
            s.Send(323, Rules.Give(a.Client, new Item[0], new Equip[0], price, 0));
            a.LastPkTime = 0;
            s.Send(841, new Mine5RP { ClearOk = true });
        }
    }
}
