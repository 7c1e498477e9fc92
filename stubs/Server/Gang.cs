// Stand-in for the game server (not the real server's rules): the gangs, shared by the accounts
// of this server, and the gang boss raid (匈奴入侵): it lasts gang-boss seconds, and each of its
// fighters hits the boss again every gang-attack seconds until it ends, at its time or when the
// damage reaches the boss's HP (a kill).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Assets.Game.Message;
using Assets.Game.Prototype;

namespace ServerStub
{
    public partial class Settings
    {
        /// <summary>
        /// gang-boss: seconds a gang boss raid lasts (the client counts its own hour).
        /// </summary>
        public int GangBoss = 3600;

        /// <summary>
        /// gang-attack: seconds between two hits of a raid's fighter.
        /// </summary>
        public int GangAttack = 30;
    }

    public partial class Account
    {
        /// <summary>
        /// The place in the gang (Client.GangId): 1 leader, 2 deputy, 3 member.
        /// </summary>
        public int GangRight;

        /// <summary>
        /// The day (yyyy-MM-dd) of the last gang sign-in.
        /// </summary>
        public string GangSignDay;
    }

    public class Gang
    {
        public int Id;
        public string Name;
        public string Notice;
        public int Level = 1;
        public int Exp;

        /// <summary>
        /// The power a player needs to join.
        /// </summary>
        public int Power;

        public int BossLevel = 20;
        public int BossWeekFree = 1;
        public int BossDayMax = 2;

        /// <summary>
        /// The day and the week (its Monday) that BossDayMax and BossWeekFree count in.
        /// </summary>
        public DateTime BossDay;
        public DateTime BossWeek;

        /// <summary>
        /// The last raid's times (its end past once it is over), null before the first.
        /// </summary>
        public DateTime? BossBegin;
        public DateTime? BossEnd;
        public bool BossOn;

        /// <summary>
        /// The raid's fighters by client id, and the time of each one's last hit.
        /// </summary>
        public readonly Dictionary<int, GangBossRankVO> Ranks = new Dictionary<int, GangBossRankVO>();
        public readonly Dictionary<int, DateTime> LastHits = new Dictionary<int, DateTime>();
    }

    public partial class World
    {
        public readonly List<Gang> Gangs = new List<Gang>();
        private int _lastGangId;
        private Timer _gangTimer;

        public Gang FindGang(int id)
        {
            return Gangs.FirstOrDefault(g => g.Id == id);
        }

        public List<Account> Members(Gang gang)
        {
            return Characters().Where(a => a.Client.GangId == gang.Id).ToList();
        }

        public static int GangMaxCount(Gang gang)
        {
            return 20 + 5 * gang.Level;
        }

        public static int GangNextExp(Gang gang)
        {
            return 1000 * gang.Level;
        }

        /// <summary>
        /// The boss's HP: 1000 a level (20000 at the first level, 20), so a gang beats it within
        /// a raid.
        /// </summary>
        public static long BossHp(Gang gang)
        {
            return 1000L * gang.BossLevel;
        }

        /// <summary>
        /// Contribution to each fighter of a beaten boss (BOSS经验（贡献）).
        /// </summary>
        public const int BossValue = 100;

        /// <summary>
        /// A new gang led by the account (also for a test's own call).
        /// </summary>
        public Gang CreateGang(Account leader, string name, string notice)
        {
            _lastGangId++;
            var gang = new Gang { Id = _lastGangId, Name = name, Notice = notice ?? string.Empty };
            Gangs.Add(gang);
            JoinGang(leader, gang, 1);
            return gang;
        }

        public void JoinGang(Account account, Gang gang, int right)
        {
            account.Client.GangId = gang.Id;
            account.GangRight = right;
        }

        /// <summary>
        /// The account leaves its gang; a gang left empty is gone.
        /// </summary>
        public void LeaveGang(Account account)
        {
            var gang = FindGang(account.Client.GangId);
            account.Client.GangId = 0;
            account.GangRight = 0;
            if (gang != null && Members(gang).Count == 0)
            {
                Gangs.Remove(gang);
            }
        }

        /// <summary>
        /// A new day gives the raid counts of a day back, a new week its free opening.
        /// </summary>
        public static void BossCounts(Gang gang)
        {
            var today = DateTime.Today;
            var monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
            if (gang.BossDay != today)
            {
                gang.BossDay = today;
                gang.BossDayMax = 2;
            }
            if (gang.BossWeek != monday)
            {
                gang.BossWeek = monday;
                gang.BossWeekFree = 1;
            }
        }

        public GangVO GangVO(Gang gang, Account viewer)
        {
            BossCounts(gang);
            return new GangVO
            {
                Id = gang.Id,
                Level = gang.Level,
                GangName = gang.Name,
                MemberCount = Members(gang).Count,
                MaxCount = GangMaxCount(gang),
                Power = gang.Power,
                Notice = gang.Notice,
                Exp = gang.Exp,
                NextExp = GangNextExp(gang),
                IsSign = viewer != null && viewer.GangSignDay == DateTime.Today.ToString("yyyy-MM-dd"),
                BossWeekFree = gang.BossWeekFree,
                BossDayMax = gang.BossDayMax,
                BossLevel = gang.BossLevel,
                BossBeginTimeStr = Time(gang.BossBegin),
                BossEndTimeStr = Time(gang.BossEnd),
                BossLastTimeStr = "null",
                ServiceTime = Rules.Now()
            };
        }

        /// <summary>
        /// A time as the client reads it (Rules.Now's form), "null" for none.
        /// </summary>
        public static string Time(DateTime? time)
        {
            return time.HasValue ? time.Value.ToString("yyyy-MM-dd HH:mm:ss") : "null";
        }

        /// <summary>
        /// Opens a raid that ends gang-boss seconds from now.
        /// </summary>
        public void OpenRaid(Gang gang)
        {
            var now = DateTime.Now;
            gang.BossBegin = now;
            gang.BossEnd = now.AddSeconds(Settings.GangBoss);
            gang.BossOn = true;
            gang.Ranks.Clear();
            gang.LastHits.Clear();
            if (_gangTimer == null)
            {
                _gangTimer = new Timer(_ => GangTick(), null, 1000, 1000);
            }
        }

        /// <summary>
        /// A hit of the account on the raid's boss: its power, times 24 for a strike. The other
        /// members online get the whole new ranking (812 Type 3).
        /// </summary>
        public GangBossRankVO Hit(Gang gang, Account account, int times)
        {
            var self = account.Client.Self;
            GangBossRankVO rank;
            if (!gang.Ranks.TryGetValue(account.Client.Id, out rank))
            {
                rank = new GangBossRankVO { Id = account.Client.Id, GangId = gang.Id, Cid = account.Client.Id };
                gang.Ranks.Add(rank.Cid, rank);
            }
            rank.Level = self.Level;
            rank.Name = self.Name;
            rank.Power = self.Power;
            rank.Hurt += (long)self.Power * times;
            gang.LastHits[rank.Cid] = DateTime.Now;
            var place = 1;
            foreach (var r in gang.Ranks.Values.OrderByDescending(r => r.Hurt).ThenBy(r => r.Cid))
            {
                r.Rank = place++;
            }
            foreach (var member in Members(gang).Where(a => a != account && a.Session != null))
            {
                member.Session.Send(812, BossRanks(gang, member, 3));
            }
            return rank;
        }

        /// <summary>
        /// Every second: each fighter whose last hit is gang-attack seconds old hits again (812,
        /// Type 0, to the fighter); a raid past its end is over (823 to the members online), and
        /// so is one whose damage reached the boss's HP: the boss is beaten, its level rises by 5
        /// (the client's step) and each fighter gets BossValue contribution (323).
        /// </summary>
        private void GangTick()
        {
            lock (Lock)
            {
                var now = DateTime.Now;
                foreach (var gang in Gangs.Where(g => g.BossOn).ToList())
                {
                    var beaten = gang.Ranks.Values.Sum(r => r.Hurt) >= BossHp(gang);
                    if (now >= gang.BossEnd || beaten)
                    {
                        gang.BossOn = false;
                        if (beaten)
                        {
                            gang.BossEnd = now;
                            gang.BossLevel += 5;
                            foreach (var fighter in Members(gang).Where(a => gang.Ranks.ContainsKey(a.Client.Id)))
                            {
                                fighter.Client.GangValue += BossValue;
                                fighter.Client.TotalGangValue += BossValue;
                                if (fighter.Session != null)
                                {
                                    fighter.Session.Send(323, new GetItemRP { Type = 1, Items = new List<Item>(), Equips = new List<ESlot>(), GangValue = BossValue, show = true });
                                }
                            }
                        }
                        foreach (var member in Members(gang).Where(a => a.Session != null))
                        {
                            member.Session.Send(823, new GangRefreshRP { Change = true, IsAdd = beaten });
                        }
                        continue;
                    }
                    foreach (var cid in gang.LastHits.Where(h => (now - h.Value).TotalSeconds >= Settings.GangAttack).Select(h => h.Key).ToList())
                    {
                        var fighter = Characters().FirstOrDefault(a => a.Client.Id == cid && a.Client.GangId == gang.Id);
                        if (fighter == null)
                        {
                            gang.LastHits.Remove(cid);
                            continue;
                        }
                        Hit(gang, fighter, 1);
                        if (fighter.Session != null)
                        {
                            fighter.Session.Send(812, BossRanks(gang, fighter, 0));
                        }
                    }
                }
                if (!Gangs.Any(g => g.BossOn))
                {
                    _gangTimer.Dispose();
                    _gangTimer = null;
                }
            }
        }

        /// <summary>
        /// The raid's ranking as the account sees it (GangBossRankRP, 812): empty while no raid
        /// runs.
        /// </summary>
        public GangBossRankRP BossRanks(Gang gang, Account account, int type)
        {
            var rp = new GangBossRankRP { Gbrs = new List<GangBossRankVO>(), Type = type, ServerTime = Rules.Now() };
            if (gang == null || !gang.BossOn)
            {
                return rp;
            }
            rp.Gbrs = gang.Ranks.Values.OrderBy(r => r.Rank).ToList();
            rp.BossBeginTime = Time(gang.BossBegin);
            rp.BossEndTime = Time(gang.BossEnd);
            GangBossRankVO own;
            DateTime last;
            if (gang.Ranks.TryGetValue(account.Client.Id, out own))
            {
                rp.SelfPlusCount = own.PlusCount;
            }
            if (gang.LastHits.TryGetValue(account.Client.Id, out last))
            {
                rp.BossLastTime = Time(last);
            }
            return rp;
        }
    }
}
