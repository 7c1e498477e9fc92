// Stand-in for the game server (not the real server's rules): PVP and the market.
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
        partial void RegisterPvpMarket()
        {
            On<GetOpponentRQ>(340, GetOpponent);
        }

        private OpponentVO Opponent(Account a)
        {
            var self = a.Client.Self;
            return new OpponentVO
            {
                Id = a.Client.Id,
                Name = self.Name,
                Level = self.Level,
                Rank = a.PvpRank,
                Power = self.Power,
                Rewards = new List<MessageReward>(),
                Career = self.Career,
                Gender = self.Gender,
                GangName = string.Empty
            };
        }

        /// <summary>
        /// GetOpponentRQ (340): Type 0 → 341, me and the (up to) three ranked right above me;
        /// Type 1 → 342, the first twenty.
        /// </summary>
        private void GetOpponent(GameSession s, GetOpponentRQ rq)
        {
            var ranked = _world.Characters().OrderBy(a => a.PvpRank).ToList();
            switch (rq.Type)
            {
                case 0:
                    var me = s.Account;
                    s.Send(341, new GetOpponentRP
                    {
                        MyInfo = Opponent(me),
                        Opponents = ranked.Where(a => a.PvpRank < me.PvpRank).Reverse().Take(3).Reverse().Select(Opponent).ToList()
                    });
                    break;
                case 1:
                    s.Send(342, new GetOpponentSortRP { Opponents = ranked.Take(20).Select(Opponent).ToList() });
                    break;
                default:
                    Unhandled(s, 340, " Type " + rq.Type);
                    break;
            }
        }
    }
}
