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
        partial void RegisterActivities()
        {
            On<ActivityRQ>(761, Activity);
            On<BigWheelRQ>(826, BigWheel);
        }

        /// <summary>
        /// ActivityRQ (761): no activity runs on this server. The rankings (1 → 762), level race
        /// (2 → 763) and lucky bags (4 → 764) have no time left and nothing to win; the time
        /// windows (9 → 844, 12 → 847, 15 → 849) ended yesterday.
        /// </summary>
        private void Activity(GameSession s, ActivityRQ rq)
        {
            var now = Rules.NowMs();
            var begin = now - 2 * 86400000L;
            var end = now - 86400000L;
            switch (rq.Action)
            {
                case 1:
                    s.Send(762, new NextActivityQunXiongRP
                    {
                        Act = new ActivityQunXiongVO { RemainTime = 0, Rewards = new List<ActivityQunXiongRewardVO>(), MySort = 0 }
                    });
                    break;
                case 2:
                    s.Send(763, new NextActivityTtcjRP
                    {
                        Act = new ActivityTtcjVO { RemainTime = 0, Day = 0, Rewards = new List<ActivityTtcjRewardVO>(), Gots = new List<int>() }
                    });
                    break;
                case 4:
                    s.Send(764, new NextActivityLiLianRP
                    {
                        Act = new ActivityLiLianVO
                        {
                            RemainTime = 0,
                            Buys = new List<int>(),
                            Gots1 = new List<int>(),
                            Gots2 = new List<int>(),
                            Gots3 = new List<int>(),
                            Dai1 = new List<ActivityLiLianRewardVO>(),
                            Dai2 = new List<ActivityLiLianRewardVO>(),
                            Dai3 = new List<ActivityLiLianRewardVO>()
                        }
                    });
                    break;
                case 9:
                    s.Send(844, new CheckActivitySssRP { Begintime = begin, Endtime = end, Nowtime = now });
                    break;
                case 12:
                    s.Send(847, new ActivityMarketGiftRP { Begintime = begin, Endtime = end, Nowtime = now });
                    break;
                case 15:
                    s.Send(849, new ActivityPayGiftRP { Begintime = begin, Endtime = end, Nowtime = now });
                    break;
                default:
                    Unhandled(s, 761, " Action " + rq.Action);
                    break;
            }
        }

        /// <summary>
        /// BigWheelRQ (826): the wheel's time window (1 → 827) ended yesterday; its counts
        /// (2 → 828) are all zero.
        /// </summary>
        private void BigWheel(GameSession s, BigWheelRQ rq)
        {
            switch (rq.Type)
            {
                case 1:
                    var now = DateTime.Now;
                    s.Send(827, new BigWheelRP1
                    {
                        Begintime = now.AddDays(-2).ToString("yyyy-MM-dd HH:mm:ss"),
                        Endtime = now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"),
                        Nowtime = now.ToString("yyyy-MM-dd HH:mm:ss")
                    });
                    break;
                case 2:
                    s.Send(828, new BigWheelRP2 { FreeCount = 0, UseCount = 0, TodayPay = 0 });
                    break;
                default:
                    Unhandled(s, 826, " Type " + rq.Type);
                    break;
            }
        }
    }
}
