// Stand-in for the game server (not the real server's rules): the market's goods (黑市 batch,
// honor shop, popularity shop), the money tree's allowance, and putting bought goods into a
// character's bag.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Assets.Game.Message;
using Assets.Game.Prototype;

namespace ServerStub
{
    public static partial class Rules
    {
        /// <summary>
        /// 黑市 refreshes a day (MarketPage.RefreshHeiShiBuy's cap).
        /// </summary>
        public const int DayBuy1Refresh = 20;

        /// <summary>
        /// An item the shops sell, as the bag holds it (Rules.BagItem), with 菩提果 (PtgId) named.
        /// </summary>
        public static Item GoodsItem(int id, int count, int price)
        {
            var item = BagItem(id, count);
            if (id == PtgId)
            {
                item.Name = "菩提果";
                item.Desc = "门客学习技能所需的果实";
            }
            item.Price = price;
            return item;
        }

        /// <summary>
        /// A new character's shops: a 黑市 batch and an honor shop.
        /// </summary>
        public static void NewShops(Client client)
        {
            NewBuy1(client);
            client.PvpBuy = NewPvpBuy();
        }

        /// <summary>
        /// A new 黑市 batch: two equips of the character's level for 银两 (PriceType 0) and four
        /// items for 元宝 (PriceType 1), some of them discounted: 强化玄晶, 菩提果, 1级宝石 and the
        /// boss ticket (首领挑战券, at a bought boss attempt's first price).
        /// </summary>
        public static void NewBuy1(Client client)
        {
            var self = client.Self;
            client.BuyEquip1 = new List<Equip>();
            client.BuyItem1 = new List<Item>();
            client.MarketItems = new List<MarketItem>();
            for (var i = 0; i < 2; i++)
            {
                var type = (EQUIP_TYPE)Dice.Next(1, 11);
                var equip = NewEquip(type, self.Career, Math.Max(1, self.Level), 1 + Dice.Next(3));
                equip.Discount = i == 0 ? 80 : 100;
                client.BuyEquip1.Add(equip);
                client.MarketItems.Add(new MarketItem { Id = equip.Guid, Type = 1, PriceType = 0, Price = 1000 * Math.Max(1, self.Level), Count = 1, Level = equip.Level, Quality = equip.VA.Count, Discount = equip.Discount });
            }
            var items = new[] { GoodsItem(StoneId, 10, 20), GoodsItem(PtgId, 1, 50), GoodsItem(1, 1, 30), GoodsItem(Handlers.BossTicketId, 1, 50) };
            items[1].Discount = 70;
            foreach (var item in items)
            {
                client.BuyItem1.Add(item);
                client.MarketItems.Add(new MarketItem { Id = item.Guid, Type = 0, PriceType = 1, Price = item.Price, Count = item.Count, ItemId = item.Id, Discount = item.Discount });
            }
        }

        /// <summary>
        /// A new honor shop: six items priced in 荣誉.
        /// </summary>
        public static List<Item> NewPvpBuy()
        {
            return new List<Item>
            {
                GoodsItem(StoneId, 5, 10), GoodsItem(StoneId, 20, 30), GoodsItem(PtgId, 1, 20),
                GoodsItem(PtgId, 3, 50), GoodsItem(1, 1, 15), GoodsItem(2, 1, 40)
            };
        }

        /// <summary>
        /// The popularity shop: each item for 声望 and 熔炼值.
        /// </summary>
        public static List<PopularityShop> PopularityShops()
        {
            return new List<PopularityShop>
            {
                new PopularityShop { Item = GoodsItem(StoneId, 10, 0), Popularity = 50, Reforgevalue = 100 },
                new PopularityShop { Item = GoodsItem(PtgId, 1, 0), Popularity = 100, Reforgevalue = 200 },
                new PopularityShop { Item = GoodsItem(2, 1, 0), Popularity = 200, Reforgevalue = 300 }
            };
        }

        /// <summary>
        /// Puts bought goods into the character (items added to their count, equips into free
        /// bag slots) and gives the GetItemRP (323, amounts gained) that tells the client the
        /// same. Money and gold are the amounts spent.
        /// </summary>
        public static GetItemRP Give(Client client, IEnumerable<Item> items, IEnumerable<Equip> equips, int money, int gold)
        {
            var rp = new GetItemRP { Type = 1, Items = new List<Item>(), Equips = new List<ESlot>(), Money = -money, Gold = -gold, show = true };
            foreach (var item in items)
            {
                Item held;
                if (client.Items.TryGetValue(item.Id, out held))
                {
                    held.Count += item.Count;
                }
                else
                {
                    client.Items[item.Id] = GoodsItem(item.Id, item.Count, 0);
                }
                rp.Items.Add(GoodsItem(item.Id, item.Count, 0));
            }
            foreach (var equip in equips)
            {
                equip.Discount = 100;
                rp.Equips.Add(ToBag(client, equip));
            }
            client.Money -= money;
            client.Gold -= gold;
            return rp;
        }
    }

    public partial class GameConfig
    {
        private Dictionary<int, int> _buyYaoYao;

        /// <summary>
        /// Paid money-tree shakes a day at a VIP level (config.xml's vipinfo buyyaoyao, by level).
        /// </summary>
        public int BuyYaoYao(string dataDir, int vipLevel)
        {
            if (_buyYaoYao == null)
            {
                var root = XElement.Parse(File.ReadAllText(Path.Combine(dataDir, "config.xml")));
                _buyYaoYao = root.Element("vipinfos").Elements("vipinfo")
                    .ToDictionary(e => int.Parse(e.Attribute("level").Value), e => int.Parse(e.Attribute("buyyaoyao").Value));
            }
            int count;
            return _buyYaoYao.TryGetValue(vipLevel, out count) ? count : 0;
        }
    }
}
