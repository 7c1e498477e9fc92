// Stand-in for the game server (not the real server's rules): the plainest rules for equips and
// bag items — gem sockets, reinforce tiers and their costs (config.xml's reincost row), the gem
// socket levels (its Slots rows), sell and melt returns, the bag's items by id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Assets.Game.Prototype;
using Assets.Game.Util;

namespace ServerStub
{
    public partial class Settings
    {
        /// <summary>
        /// reinforce-roll: the roll (0-99) a reinforce is made with, succeeding below the rate of
        /// config.xml's reincost row; -1 rolls at random.
        /// </summary>
        public int ReinforceRoll = -1;
    }

    /// <summary>
    /// One row of config.xml's reincost (the cost of reinforcing to Level).
    /// </summary>
    public class ReinCostRow
    {
        public int Level;
        public int Money;
        public int Stone;
        public int Rate;
    }

    /// <summary>
    /// One row of config.xml's Slots (the gem-socket level and its attack bonus).
    /// </summary>
    public class SlotRow
    {
        public int Level;
        public int MaxSlot;
        public int SumSlot;
        public int Attack;
    }

    public static partial class Rules
    {
        /// <summary>
        /// Item 17, the reinforce stone; items 1-16 are the gems of that level; 22-25 are chests.
        /// </summary>
        public const int StoneId = 17;
        public const int TopGem = 16;
        public const int FirstChest = 22;
        public const int LastChest = 25;

        /// <summary>
        /// 元宝 for ten more bag slots.
        /// </summary>
        public const int PackPrice = 100;

        public static readonly Random Dice = new Random();

        public static readonly Dictionary<int, ReinCostRow> ReinCosts = new Dictionary<int, ReinCostRow>();
        public static readonly List<SlotRow> SlotRows = new List<SlotRow>();

        /// <summary>
        /// Bag purchases allowed at each VIP level (config.xml's vipinfos buypackage).
        /// </summary>
        public static readonly Dictionary<int, int> VipPackages = new Dictionary<int, int>();

        /// <summary>
        /// Reads the reincost, Slots and vipinfos rows of config.xml once.
        /// </summary>
        public static void LoadEquipTables(string dataDir)
        {
            lock (ReinCosts)
            {
                if (ReinCosts.Count > 0)
                {
                    return;
                }
                var root = XElement.Parse(File.ReadAllText(Path.Combine(dataDir, "config.xml")));
                foreach (var e in root.Element("reincost").Elements("cost"))
                {
                    var row = new ReinCostRow
                    {
                        Level = (int)e.Attribute("level"),
                        Money = (int)e.Attribute("money"),
                        Stone = (int)e.Attribute("stone"),
                        Rate = (int)e.Attribute("rate")
                    };
                    ReinCosts[row.Level] = row;
                }
                foreach (var e in root.Element("Slots").Elements("Slot"))
                {
                    SlotRows.Add(new SlotRow
                    {
                        Level = (int)e.Attribute("level"),
                        MaxSlot = (int)e.Attribute("maxslot"),
                        SumSlot = (int)e.Attribute("sumslot"),
                        Attack = (int)e.Attribute("attack")
                    });
                }
                foreach (var e in root.Element("vipinfos").Elements("vipinfo"))
                {
                    VipPackages[(int)e.Attribute("level")] = (int)e.Attribute("buypackage");
                }
            }
        }

        /// <summary>
        /// What NewEquip adds to an equip of vaCount extra attributes: a gem socket for each extra
        /// attribute past the first (at most 3), reinforce tiers at +4, +8 ... +20 that raise the
        /// main attribute by 5%, 10% ... 25% (percent values are kept ×100), and the most its
        /// extra attributes may sum to after a recast.
        /// </summary>
        public static void AddSocketsAndTiers(Equip equip, int vaCount)
        {
            var socketAttrs = new[] { AID.ATK, AID.HP, AID.DEF };
            for (var i = 0; i < Math.Min(vaCount - 1, 3); i++)
            {
                equip.Slots.Add(new GSlot { Id = (int)socketAttrs[i], GLv = 0, Value = 0 });
            }
            for (var alv = 4; alv <= 20; alv += 4)
            {
                equip.SAttrs.Add(new SA { ALv = alv, Id = equip.MA.Id, Type = (int)AT.PERCENT, Value = 125 * alv });
            }
            equip.MaxVA = vaCount * VAMax(equip.Level);
        }

        /// <summary>
        /// The most one extra attribute of an equip of a level may be.
        /// </summary>
        public static int VAMax(int level)
        {
            return 3 * (level + 1);
        }

        /// <summary>
        /// What a gem of a level adds in a socket of an attribute.
        /// </summary>
        public static int GemValue(int attr, int gemLevel)
        {
            return AttrStep((AID)attr) * 5 * gemLevel;
        }

        /// <summary>
        /// The worn equips' gems (AbsE) and reached reinforce tiers (RelE, in 1/10000), and the
        /// gem-socket level: PmaxSlots sums each worn equip's best gem, PsumSlots all gem levels,
        /// and PSlotsLevel is the highest Slots row both reach, whose attack is added.
        /// </summary>
        public static void AddGemsAndTiers(Player self, Dictionary<AID, CA> attrs)
        {
            var max = 0;
            var sum = 0;
            foreach (var slot in self.ESlots.Values)
            {
                var equip = slot.Equip;
                if (equip == null || equip.Eid <= 1000)
                {
                    continue;
                }
                foreach (var gem in equip.Slots.Where(g => g.GLv > 0))
                {
                    attrs[(AID)gem.Id].AbsE += gem.Value;
                    sum += gem.GLv;
                }
                max += equip.Slots.Select(g => g.GLv).DefaultIfEmpty(0).Max();
                foreach (var sa in equip.SAttrs.Where(a => a.ALv <= equip.RLevel))
                {
                    attrs[(AID)sa.Id].RelE += sa.Value;
                }
            }
            self.PmaxSlots = max;
            self.PsumSlots = sum;
            var reached = SlotRows.Where(r => r.MaxSlot <= max && r.SumSlot <= sum).OrderBy(r => r.Level).LastOrDefault();
            self.PSlotsLevel = reached != null ? reached.Level : 0;
            if (reached != null)
            {
                attrs[AID.ATK].AbsE += reached.Attack;
            }
        }

        /// <summary>
        /// The 银两 and 玄晶 of reinforcing an equip to a level, as ReinforcePop shows them.
        /// </summary>
        public static int ReinMoney(Equip equip, int level)
        {
            return (int)Math.Ceiling(1.0f * ReinCosts[level].Money * equip.Type.ToReinArg());
        }

        public static int ReinStone(Equip equip, int level)
        {
            return (int)Math.Ceiling(1.0f * ReinCosts[level].Stone * equip.Type.ToReinArg());
        }

        /// <summary>
        /// Melting or selling returns all the 玄晶 and half the 银两 its reinforcing cost.
        /// </summary>
        public static int StoneBack(Equip equip)
        {
            return Enumerable.Range(1, equip.RLevel).Sum(l => ReinStone(equip, l));
        }

        public static int MoneyBack(Equip equip)
        {
            return Enumerable.Range(1, equip.RLevel).Sum(l => ReinMoney(equip, l)) / 2;
        }

        /// <summary>
        /// 银两 for selling an equip.
        /// </summary>
        public static int SellPrice(Equip equip)
        {
            return 100 * (equip.VA.Count + 1) + 10 * equip.Level;
        }

        /// <summary>
        /// 熔炼值 for melting an equip: 10, 40, 90, 160, 250 from white to orange.
        /// </summary>
        public static int MeltValue(Equip equip)
        {
            return 10 * (equip.VA.Count + 1) * (equip.VA.Count + 1);
        }

        /// <summary>
        /// 熔炼值 for forging the offered equip (ForgePop's figures).
        /// </summary>
        public static int ForgeCost(Equip equip)
        {
            return equip.VA.Count == 3 ? 500 : 2000;
        }

        /// <summary>
        /// The forge's offer: an equip of the player's level of a random type, purple or (one in
        /// five) orange.
        /// </summary>
        public static Equip NewForge(Player self)
        {
            var types = (EQUIP_TYPE[])Enum.GetValues(typeof(EQUIP_TYPE));
            return NewEquip(types[Dice.Next(types.Length)], self.Career, self.Level, Dice.Next(5) == 0 ? 4 : 3);
        }

        /// <summary>
        /// 元宝 for refreshing the forge offer after refresh times already made today: two free,
        /// then 20, 40 ... (ForgePop's figures).
        /// </summary>
        public static int ForgeRefreshPrice(int refreshed)
        {
            return refreshed < 2 ? 0 : 20 * (refreshed - 1);
        }

        /// <summary>
        /// 银两 for combining one gem of a level into the next (GemCombinePop's figures).
        /// </summary>
        public static int GemCombinePrice(int level)
        {
            var prices = new[] { 0, 6000, 16000, 40000, 60000, 90000, 130000, 190000, 250000, 320000, 410000, 500000, 610000, 740000, 880000, 1030000 };
            return level >= 1 && level < prices.Length ? prices[level] : 0;
        }

        /// <summary>
        /// A bag item by id: gems 1-16, the reinforce stone 17, 英雄帖 19-20, the boss ticket 21,
        /// chests 22-25.
        /// </summary>
        public static Item BagItem(int id, int count)
        {
            var item = new Item { Id = id, Count = count, PType = 1, Price = 0, Discount = 100, Guid = Guid.NewGuid().ToString("N") };
            if (id >= 1 && id <= TopGem)
            {
                item.Name = string.Format("{0}级宝石", id);
                item.Desc = "可以镶嵌到装备镶嵌孔上，激活镶嵌孔属性";
            }
            else if (id == StoneId)
            {
                item.Name = "强化玄晶";
                item.Desc = "强化装备所需的材料";
            }
            else if (id >= FirstChest && id <= LastChest)
            {
                item.Name = new[] { "九州宝箱", "连城宝箱", "龙泉宝箱", "山海宝箱" }[id - FirstChest];
                item.Desc = "九州宝地挖到的宝箱，打开可获得宝石、英雄帖、声望或元宝";
            }
            else if (id == LowTicketId || id == HighTicketId)
            {
                item.Name = id == LowTicketId ? "初级英雄帖" : "高级英雄帖";
                item.Desc = "招募门客所用的英雄帖";
            }
            else if (id == Handlers.BossTicketId)
            {
                item.Name = "首领挑战券";
                item.Desc = "增加一次首领挑战次数";
            }
            else
            {
                item.Name = "道具" + id;
                item.Desc = string.Empty;
            }
            return item;
        }

        public static int ItemCount(Client client, int id)
        {
            Item item;
            return client.Items.TryGetValue(id, out item) ? item.Count : 0;
        }

        /// <summary>
        /// Adds (or takes) items of an id; the entry stays at 0, as the client keeps it.
        /// </summary>
        public static Item AddItems(Client client, int id, int delta)
        {
            Item item;
            if (!client.Items.TryGetValue(id, out item))
            {
                item = BagItem(id, 0);
                client.Items[id] = item;
            }
            item.Count += delta;
            return item;
        }

        /// <summary>
        /// Puts an equip into the first free bag slot; null when the bag is full.
        /// </summary>
        public static ESlot ToBag(Client client, Equip equip)
        {
            if (client.FreeESlots.Count == 0)
            {
                return null;
            }
            var slot = client.AllESlots[client.FreeESlots[0]];
            client.FreeESlots.RemoveAt(0);
            slot.Equip = equip;
            return slot;
        }

        /// <summary>
        /// Empties a bag slot (Eid -1, as the client marks it) and frees it.
        /// </summary>
        public static void EmptySlot(Client client, ESlot slot)
        {
            slot.Equip = new Equip { Eid = -1, VA = new List<EA>(), Slots = new List<GSlot>(), SAttrs = new List<SA>() };
            client.FreeESlots.Add(slot.Id);
        }
    }
}
