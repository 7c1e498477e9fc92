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
        partial void RegisterGang()
        {
            On<GangRQ>(781, Gang);
        }

        /// <summary>
        /// GangRQ (781), for a player in no gang: the own-gang info (GangR.Get → 793, Type 0) is
        /// an empty gang with no raid, the member list (11 → 792) is empty, and the raid state
        /// (GangR.InspireStrike with Type GangR.BeatRank → 812) has no ranks.
        /// </summary>
        private void Gang(GameSession s, GangRQ rq)
        {
            if (rq.Action == (int)GangR.Get)
            {
                s.Send(793, new GangInfoRP
                {
                    Type = 0,
                    Gang = new GangVO
                    {
                        Id = s.Account.Client.GangId,
                        GangName = string.Empty,
                        Notice = string.Empty,
                        BossLevel = 20,
                        BossBeginTimeStr = "null",
                        BossEndTimeStr = "null",
                        BossLastTimeStr = "null",
                        ServiceTime = Rules.Now()
                    }
                });
            }
            else if (rq.Action == 11)
            {
                s.Send(792, new GangMemberListRP { Members = new List<GangMemberVO>() });
            }
            else if (rq.Action == (int)GangR.InspireStrike && rq.Type == (int)GangR.BeatRank)
            {
                s.Send(812, new GangBossRankRP { Gbrs = new List<GangBossRankVO>(), Type = rq.Type, SelfPlusCount = 0 });
            }
            else
            {
                Unhandled(s, 781, string.Format(" Action {0} Type {1}", rq.Action, rq.Type));
            }
        }
    }
}
