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
            On<BuyItemRQ>(322, BuyItem);
            On<RefreshBuy1RQ>(364, RefreshBuy1);
            On<YaoYaoRQ>(661, YaoYao);
        }

        /// <summary>
        /// The honour a rank is worth (its row's reward, "荣誉X…"): 100 for the first, one less
        /// for each rank below, at least 10.
        /// </summary>
        private static int RankHonor(int rank)
        {
            return Math.Max(10, 101 - rank);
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
                Rewards = new List<MessageReward> { Rules.MoneyReward("荣誉", RankHonor(a.PvpRank)) },
                Career = self.Career,
                Gender = self.Gender,
                GangName = string.Empty
            };
        }

        /// <summary>
        /// GetOpponentRQ (340): Type 0 → 341, me and three of the (up to) ten ranked right above
        /// me, drawn anew each time; Type 1 → 342, the first twenty; 2 → 343, a new honor shop for
        /// 10 + 10 × refreshes honor; 3 → 344, an honor shop item (Id = its Guid) for its price
        /// in honor; 4 → 345, one more challenge for 50 元宝; 5 → 811, the popularity shop; 6 →
        /// 813, a popularity shop item (Id = its item id) for its 声望 and 熔炼值. Goods come with
        /// a GetItemRP (323).
        /// </summary>
        private void GetOpponent(GameSession s, GetOpponentRQ rq)
        {
            var ranked = _world.Characters().OrderBy(a => a.PvpRank).ToList();
            var client = s.Account.Client;
            var self = client.Self;
            switch (rq.Type)
            {
                case 0:
                    var me = s.Account;
                    s.Send(341, new GetOpponentRP
                    {
                        MyInfo = Opponent(me),
                        Opponents = ranked.Where(a => a.PvpRank < me.PvpRank).Reverse().Take(10)
                            .OrderBy(a => Rules.Dice.Next()).Take(3).Select(Opponent).ToList()
                    });
                    break;
                case 1:
                    s.Send(342, new GetOpponentSortRP { Opponents = ranked.Take(20).Select(Opponent).ToList() });
                    break;
                case 2:
                    var cost = 10 + 10 * self.PvpRefresh;
                    if (self.Hornor < cost)
                    {
                        Error(s, 340, "荣誉不足");
                        return;
                    }
                    self.Hornor -= cost;
                    self.PvpRefresh++;
                    client.PvpBuy = Rules.NewPvpBuy();
                    s.Send(343, new GetOpponentBuyRefreshRP { Buys = client.PvpBuy, Hornor = self.Hornor });
                    break;
                case 3:
                    var buy = client.PvpBuy.FirstOrDefault(i => i.Guid == rq.Id);
                    if (buy == null)
                    {
                        Error(s, 340, "该商品已兑换");
                        return;
                    }
                    if (self.Hornor < buy.Price)
                    {
                        Error(s, 340, "荣誉不足");
                        return;
                    }
                    self.Hornor -= buy.Price;
                    client.PvpBuy.Remove(buy);
                    s.Send(323, Rules.Give(client, new[] { buy }, new Equip[0], 0, 0));
                    s.Send(344, new GetOpponentBuyRP { Hornor = self.Hornor, Id = buy.Guid });
                    break;
                case 4:
                    if (client.Money < 50)
                    {
                        Error(s, 340, "元宝不足");
                        return;
                    }
                    client.Money -= 50;
                    self.VipPvpCount++;
                    s.Send(345, new GetOpponentAddRP { Money = client.Money, VipPvpCount = self.VipPvpCount });
                    break;
                case 5:
                    s.Send(811, new PopularityShopListRP { PsList = Rules.PopularityShops() });
                    break;
                case 6:
                    var shop = Rules.PopularityShops().FirstOrDefault(p => p.Item.Id.ToString() == rq.Id);
                    if (shop == null)
                    {
                        Unhandled(s, 340, " Type 6 Id " + rq.Id);
                        return;
                    }
                    if (self.Popularity < shop.Popularity)
                    {
                        Error(s, 340, "声望不足");
                        return;
                    }
                    if (self.ReforgeValue < shop.Reforgevalue)
                    {
                        Error(s, 340, "熔炼值不足");
                        return;
                    }
                    self.Popularity -= shop.Popularity;
                    self.ReforgeValue -= shop.Reforgevalue;
                    s.Send(323, Rules.Give(client, new[] { shop.Item }, new Equip[0], 0, 0));
                    s.Send(813, new PopularityShopRP { Popularity = self.Popularity, ReforgeValue = self.ReforgeValue });
                    break;
                default:
                    Unhandled(s, 340, " Type " + rq.Type);
                    break;
            }
        }

        /// <summary>
        /// Combat1RQ (301) with PlayerId → S2C_PVP1 (307), called by the combat area's 301: a fight
        /// (Combat.Pvp) with another character for one challenge (PvpCount first, then
        /// VipPvpCount); a win over a better-ranked character swaps the two ranks. Result.Gold 1
        /// marks the win, as the client reads it (the client adds nothing); the win pays the
        /// honour of the beaten character's rank, as its row showed it, by a GetItemRP (323).
        /// </summary>
        partial void Combat1Pvp(GameSession s, Combat1RQ rq, ref bool handled)
        {
            handled = true;
            var me = s.Account;
            var self = me.Client.Self;
            var opponent = _world.Characters().FirstOrDefault(a => a.Client.Id == rq.PlayerId);
            if (opponent == null || opponent == me)
            {
                Error(s, 301, "对手不存在");
                return;
            }
            if (self.PvpCount + self.VipPvpCount <= 0)
            {
                Error(s, 301, "挑战次数已用尽");
                return;
            }
            if (self.PvpCount > 0)
            {
                self.PvpCount--;
            }
            else
            {
                self.VipPvpCount--;
            }
            bool won;
            var result = Combat.Pvp(_world, me.Client, opponent.Client, out won);
            Rules.TodaysVitality(s.Account).PvpCount++;
            var honor = won ? RankHonor(opponent.PvpRank) : 0;
            if (won)
            {
                result.Gold = 1;
                self.Hornor += honor;
                if (opponent.PvpRank < me.PvpRank)
                {
                    var rank = me.PvpRank;
                    me.PvpRank = opponent.PvpRank;
                    opponent.PvpRank = rank;
                }
            }
            s.Send((short)MsgId.S2C_PVP1, new Pvp1RP
            {
                NextSTime = _world.Settings.CombatWait,
                Result = result,
                Succ = 1,
                PvpCount = self.PvpCount,
                VipPvpCount = self.VipPvpCount
            });
            if (won)
            {
                s.Send(323, new GetItemRP { Type = 1, Items = new List<Item>(), Equips = new List<ESlot>(), Honor = honor, show = true });
            }
        }

        private static int Discounted(int price, int discount)
        {
            return Convert.ToInt32(price * (discount / 100f));
        }

        /// <summary>
        /// BuyItemRQ (322): one 黑市 good (Id = its MarketItem Id) or, with BuyAll 1, all that are
        /// left, at their discounted price in 银两 (PriceType 0) or 元宝 (1); the goods through
        /// GetItemRP (323), then BuyItemRP (324) hides the card(s).
        /// </summary>
        private void BuyItem(GameSession s, BuyItemRQ rq)
        {
            var client = s.Account.Client;
            var goods = client.MarketItems.Where(m => rq.BuyAll == 1 || m.Id == rq.Id).ToList();
            if (goods.Count == 0)
            {
                Error(s, 322, "该商品已售出");
                return;
            }
            var equips = client.BuyEquip1.Where(e => goods.Any(m => m.Id == e.Guid)).ToList();
            var items = client.BuyItem1.Where(i => goods.Any(m => m.Id == i.Guid)).ToList();
            var money = goods.Where(m => m.PriceType == 1).Sum(m => Discounted(m.Price, m.Discount));
            var gold = goods.Where(m => m.PriceType == 0).Sum(m => Discounted(m.Price, m.Discount));
            if (equips.Count > client.FreeESlots.Count)
            {
                Error(s, 322, "背包空间不足");
                return;
            }
            if (client.Money < money)
            {
                Error(s, 322, "元宝不足");
                return;
            }
            if (client.Gold < gold)
            {
                Error(s, 322, "银两不足");
                return;
            }
            goods.ForEach(m => client.MarketItems.Remove(m));
            equips.ForEach(e => client.BuyEquip1.Remove(e));
            items.ForEach(i => client.BuyItem1.Remove(i));
            // While the activities run, each good bought brings a market red bag (购买商品拿红包).
            if (_world.ActivityOpen)
            {
                s.Account.MarketRedBags += goods.Count;
            }
            Rules.TodaysVitality(s.Account).MarketCount++;
            s.Send(323, Rules.Give(client, items, equips, money, gold));
            s.Send(324, new BuyItemRP { Id = rq.Id, BuyAll = rq.BuyAll });
        }

        /// <summary>
        /// RefreshBuy1RQ (364) → 365: a new 黑市 batch for 50 + 50 × refreshes 元宝, twenty a day.
        /// </summary>
        private void RefreshBuy1(GameSession s, RefreshBuy1RQ rq)
        {
            var client = s.Account.Client;
            var cost = 50 + 50 * client.Self.Buy1Refresh;
            if (client.Self.Buy1Refresh >= Rules.DayBuy1Refresh)
            {
                Error(s, 364, "刷新次数用尽");
                return;
            }
            if (client.Money < cost)
            {
                Error(s, 364, "元宝不足");
                return;
            }
            client.Money -= cost;
            client.Self.Buy1Refresh++;
            Rules.NewBuy1(client);
            s.Send(365, new RefreshBuy1RP { NewBuyItem1 = client.BuyItem1, NewBuyEquip1 = client.BuyEquip1, NewBuy1 = client.MarketItems, Money = client.Money });
        }

        /// <summary>
        /// YaoYaoRQ (661) → 662: a free shake while YaoYaoFree lasts, else a paid one (20 元宝)
        /// up to the VIP level's allowance; each gives level × 5000 银两.
        /// </summary>
        private void YaoYao(GameSession s, YaoYaoRQ rq)
        {
            var client = s.Account.Client;
            var self = client.Self;
            if (self.YaoYaoFree > 0)
            {
                self.YaoYaoFree--;
            }
            else if (self.YaoYaoCount >= _world.Config.BuyYaoYao(_world.Settings.DataDir, self.VipLevel))
            {
                Error(s, 661, "摇钱树次数已用完");
                return;
            }
            else if (client.Money < 20)
            {
                Error(s, 661, "元宝不足");
                return;
            }
            else
            {
                client.Money -= 20;
                self.YaoYaoCount++;
            }
            client.Gold += self.Level * 5000;
            Rules.TodaysVitality(s.Account).YaoyaoCount++;
            s.Send(662, new YaoYaoRP { Money = client.Money, Gold = client.Gold });
        }
    }
}
