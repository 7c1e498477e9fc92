// Stand-in for the game server (not the real server's rules): gifts, pay and VIP.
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
        partial void RegisterGifts()
        {
            On<NextGiftRQ>(501, NextGift);
        }

        private static List<MessageReward> Reward(string name, int count)
        {
            return new List<MessageReward> { new MessageReward { Name = name, Count = count } };
        }

        /// <summary>
        /// NextGiftRQ (501) → 502: today's sign-in and server gifts to claim, the level-10 gift
        /// once reached, the first boss's gift and the first-recharge gift (claimable only after
        /// paying), no monthly card.
        /// </summary>
        private void NextGift(GameSession s, NextGiftRQ rq)
        {
            var self = s.Account.Client.Self;
            string firstMap;
            _world.Config.MapNames.TryGetValue(1, out firstMap);
            s.Send(502, new NextGiftRP
            {
                PayG = new PayGiftInfo { CanGet = 0, Enabled = 1, Rewards = Reward("元宝", 100) },
                LoginG = new LoginGiftInfo { CanGet = 1, Enabled = 1, Day = 1, Rewards = Reward("银两", 5000) },
                ServerG = new ServerGiftInfo { CanGet = 1, Enabled = 1, Day = 1, Rewards = Reward("银两", 10000) },
                GradeG = new GradeGiftInfo { CanGet = self.Level >= 10 ? 1 : 0, Enabled = 1, Grade = 10, Rewards = Reward("银两", 20000) },
                BossG = new BossGiftInfo { CanGet = 0, Enabled = 1, BossId = 1, BossName = firstMap, Rewards = Reward("强化玄晶", 5) },
                MonthEnabled = 0
            });
        }
    }
}
