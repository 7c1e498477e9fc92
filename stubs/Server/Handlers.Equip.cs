// Stand-in for the game server (not the real server's rules): the character's equips and bag —
// wearing, reinforcing, recasting, gems, melting, forging, selling, the bag's size and chests.
// Each handler changes the account's Client as the client's own handler changes its copy, so
// later screens agree.
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Message;
using Assets.Game.Prototype;

namespace ServerStub
{
    public partial class Handlers
    {
        partial void RegisterEquip()
        {
            Rules.LoadEquipTables(_world.Settings.DataDir);
            On<ChangeEquipRQ>(305, ChangeEquip);
            On<ReinforceRQ>(308, Reinforce);
            On<SellEquipRQ>(310, SellEquips);
            On<ReforgeRQ>(312, Melt);
            On<ForgeRQ>(314, Forge);
            On<RefreshForgeRQ>(316, RefreshForge);
            On<RecastRQ>(318, Recast);
            On<GemInsertRQ>(362, GemInsert);
            On<GemProducingRQ>(366, GemProducing);
            On<AddPackageRQ>(731, AddPackage);
        }

        /// <summary>
        /// A slot of the account's, or null after an error naming the request.
        /// </summary>
        private static ESlot SlotOf(GameSession s, short code, int id)
        {
            ESlot slot;
            if (!s.Account.Client.AllESlots.TryGetValue(id, out slot))
            {
                Error(s, code, "没有该装备");
                return null;
            }
            return slot;
        }

        /// <summary>
        /// A real equip in the bag (not worn, not empty), or null after an error.
        /// </summary>
        private static ESlot BagEquip(GameSession s, short code, int id)
        {
            var slot = SlotOf(s, code, id);
            if (slot != null && (slot.Equip.Eid <= 1000 || !string.IsNullOrEmpty(slot.HId)))
            {
                Error(s, code, "没有该装备");
                return null;
            }
            return slot;
        }

        /// <summary>
        /// PlayerInfoUpdate (331) with the player's attributes recomputed, or MerInfoUpdate (334)
        /// with a mercenary's: after a change of the holder's worn equips, which the client does
        /// not ask for itself.
        /// </summary>
        private static void SendSelf(GameSession s, ESlot changed)
        {
            var client = s.Account.Client;
            Mercenary mer;
            if (client.Mercenaries.TryGetValue(changed.HId, out mer))
            {
                Rules.UpdateMercenary(mer);
                s.Send(334, new MerInfoUpdateRP { NewMer = mer, Gold = client.Gold });
                return;
            }
            if (changed.HId != client.Self.Id)
            {
                return;
            }
            Rules.UpdatePlayer(client.Self, client);
            s.Send(331, new PlayerInfoUpdateRP { NewPlayer = client.Self });
        }

        /// <summary>
        /// Item totals (GetItemRP Type 0) without a float text, for counts the client does not
        /// change itself.
        /// </summary>
        private static void SendItemTotals(GameSession s, IEnumerable<int> ids, int gold = 0)
        {
            var client = s.Account.Client;
            var items = ids.Distinct().Where(client.Items.ContainsKey).Select(id => client.Items[id]).ToList();
            s.Send(323, new GetItemRP { Items = items, Type = 0, Equips = new List<ESlot>(), Gold = gold, show = false });
        }

        /// <summary>
        /// ChangeEquipRQ (305), no reply of its own: Id1 the worn slot, Id2 the bag slot, swapped
        /// as GameRoot.ChangeEquip swaps them (a placeholder leaving a worn slot empties the bag
        /// slot; an empty bag slot coming in becomes the worn slot's placeholder, Eid = type).
        /// Then 331 (334 for a mercenary's slot) for the holder's new attributes.
        /// </summary>
        private void ChangeEquip(GameSession s, ChangeEquipRQ rq)
        {
            var client = s.Account.Client;
            var es1 = SlotOf(s, 305, rq.Id1);
            var es2 = es1 == null ? null : SlotOf(s, 305, rq.Id2);
            if (es2 == null)
            {
                return;
            }
            if (es2.Equip.Eid > 0)
            {
                if (es1.Equip.Type != es2.Equip.Type)
                {
                    Error(s, 305, "穿戴部位错误");
                    return;
                }
                Mercenary mercenary;
                var level = es1.HId.StartsWith("m") && client.Mercenaries.TryGetValue(es1.HId, out mercenary) ? mercenary.Level : client.Self.Level;
                if (es2.Equip.Level > level + 10)
                {
                    Error(s, 305, "无法装备超过当前等级10级的装备");
                    return;
                }
            }
            var equip = es1.Equip;
            if (equip.Eid < 1000)
            {
                equip.Eid = -1;
                client.FreeESlots.Add(rq.Id2);
            }
            if (es2.Equip.Eid < 0)
            {
                es2.Equip.Eid = (int)es1.Equip.Type;
                es2.Equip.Limit = es1.Equip.Limit;
                es2.Equip.Type = es1.Equip.Type;
                es2.Equip.Score = -1;
                client.FreeESlots.Remove(rq.Id2);
            }
            es1.Equip = es2.Equip;
            es2.Equip = equip;
            SendSelf(s, es1);
        }

        /// <summary>
        /// ReinforceRQ (308) → 309: the next level's cost (config.xml's reincost row, ×1.25 for
        /// weapons and manuals) is taken only on success, which comes with the row's rate. The
        /// stone count goes first as a 323 total (Reinfored only reads it).
        /// </summary>
        private void Reinforce(GameSession s, ReinforceRQ rq)
        {
            var client = s.Account.Client;
            var slot = SlotOf(s, 308, rq.Id);
            if (slot == null)
            {
                return;
            }
            var equip = slot.Equip;
            var level = equip.RLevel + 1;
            if (equip.Eid <= 1000)
            {
                Error(s, 308, "没有该装备");
                return;
            }
            if (equip.SAttrs.Count == 0 || equip.RLevel >= equip.SAttrs.Max(a => a.ALv) || !Rules.ReinCosts.ContainsKey(level))
            {
                Error(s, 308, "已强化到最高等级");
                return;
            }
            var money = Rules.ReinMoney(equip, level);
            var stone = Rules.ReinStone(equip, level);
            if (client.Gold < money)
            {
                Error(s, 308, "银两不足");
                return;
            }
            if (Rules.ItemCount(client, Rules.StoneId) < stone)
            {
                Error(s, 308, "强化玄晶不足");
                return;
            }
            var roll = _world.Settings.ReinforceRoll >= 0 ? _world.Settings.ReinforceRoll : Rules.Dice.Next(100);
            if (roll >= Rules.ReinCosts[level].Rate)
            {
                s.Send(309, new ReinforceRP { Reinforced = slot, Succ = 0, Money = 0, Stone = 0 });
                return;
            }
            client.Gold -= money;
            Rules.AddItems(client, Rules.StoneId, -stone);
            equip.RLevel = level;
            Rules.TodaysVitality(s.Account).ReinforceCount++;
            SendItemTotals(s, new[] { Rules.StoneId });
            if (client.Items[Rules.StoneId].Count == 0)
            {
                client.Items.Remove(Rules.StoneId);
            }
            s.Send(309, new ReinforceRP { Reinforced = slot, Succ = 1, Money = money, Stone = stone });
        }

        /// <summary>
        /// RecastRQ (318) → 319: new values for the extra attributes (each from level+1 to
        /// VAMax) for Level×600 银两, RecastPop's figure.
        /// </summary>
        private void Recast(GameSession s, RecastRQ rq)
        {
            var client = s.Account.Client;
            var slot = SlotOf(s, 318, rq.Id);
            if (slot == null)
            {
                return;
            }
            var equip = slot.Equip;
            var cost = equip.Level * 600;
            if (equip.Eid <= 1000 || equip.VA.Count < 2)
            {
                Error(s, 318, "该装备不能洗练");
                return;
            }
            if (client.Gold < cost)
            {
                Error(s, 318, "银两不足");
                return;
            }
            client.Gold -= cost;
            foreach (var va in equip.VA)
            {
                va.Value = Rules.Dice.Next(equip.Level + 1, Rules.VAMax(equip.Level) + 1);
            }
            equip.Score = equip.MA.Value + equip.VA.Sum(v => v.Value);
            Rules.TodaysVitality(s.Account).RecastCount++;
            s.Send(319, new RecastRP { NewESlot = slot, Gold = client.Gold, Money = client.Money });
        }

        /// <summary>
        /// GemInsertRQ (362) → 363: GId 0 takes the gem of socket SId back to the bag, else the
        /// gem of level GId goes into the empty socket (the client has already counted either).
        /// Then 331 (334) when the equip is worn.
        /// </summary>
        private void GemInsert(GameSession s, GemInsertRQ rq)
        {
            var client = s.Account.Client;
            var slot = SlotOf(s, 362, rq.Id);
            if (slot == null)
            {
                return;
            }
            var sockets = slot.Equip.Slots;
            if (rq.SId < 0 || rq.SId >= sockets.Count)
            {
                Error(s, 362, "没有该镶嵌孔");
                return;
            }
            var socket = sockets[rq.SId];
            if (rq.GId == 0)
            {
                if (socket.GLv > 0)
                {
                    Rules.AddItems(client, socket.GLv, 1);
                    socket.GLv = 0;
                    socket.Value = 0;
                }
            }
            else
            {
                if (socket.GLv > 0)
                {
                    Error(s, 362, "该镶嵌孔已有宝石");
                    return;
                }
                if (rq.GId > Rules.TopGem || Rules.ItemCount(client, rq.GId) < 1)
                {
                    Error(s, 362, "宝石不足");
                    return;
                }
                Rules.AddItems(client, rq.GId, -1);
                socket.GLv = rq.GId;
                socket.Value = Rules.GemValue(socket.Id, rq.GId);
                Rules.TodaysVitality(s.Account).InsertCount++;
            }
            s.Send(363, new GemInsertRP { NewESlot = slot });
            SendSelf(s, slot);
        }

        /// <summary>
        /// GemProducingRQ (366) → 323 (the new gem's total, with a float text): Type 0 combines
        /// two gems of level Id into one of Id+1 for GemCombinePop's 银两 price, Type 1 splits one
        /// into two of Id-1. The client has already taken the source gems; a refused request
        /// gives their count back.
        /// </summary>
        private void GemProducing(GameSession s, GemProducingRQ rq)
        {
            var client = s.Account.Client;
            var combine = rq.Type == 0;
            var target = combine ? rq.Id + 1 : rq.Id - 1;
            var need = combine ? 2 * rq.Count : rq.Count;
            var cost = combine ? Rules.GemCombinePrice(rq.Id) * rq.Count : 0;
            string refused = null;
            if (rq.Id < 1 || rq.Id > Rules.TopGem || target < 1 || target > Rules.TopGem || rq.Count < 0)
            {
                refused = combine ? "已达到最高等级宝石不能继续合成" : "最低等级宝石不能继续拆分";
            }
            else if (Rules.ItemCount(client, rq.Id) < need)
            {
                refused = "宝石不足";
            }
            else if (client.Gold < cost)
            {
                refused = "银两不足";
            }
            if (refused != null)
            {
                SendItemTotals(s, new[] { rq.Id });
                Error(s, 366, refused);
                return;
            }
            if (rq.Count == 0)
            {
                SendItemTotals(s, new int[0]);
                return;
            }
            Rules.AddItems(client, rq.Id, -need);
            var made = Rules.AddItems(client, target, combine ? rq.Count : 2 * rq.Count);
            client.Gold -= cost;
            s.Send(323, new GetItemRP { Items = new List<Item> { made }, Type = 0, Equips = new List<ESlot>(), Gold = -cost, show = true });
        }

        /// <summary>
        /// SellEquipRQ (310) → 311: the bag equips sold for their price plus half their reinforce
        /// 银两, their 玄晶 and gems back (a 323 total, as EquipSold only shows them).
        /// </summary>
        private void SellEquips(GameSession s, SellEquipRQ rq)
        {
            var client = s.Account.Client;
            var slots = (rq.WillSell ?? new List<int>()).Distinct().Select(id => BagEquip(s, 310, id)).ToList();
            if (slots.Any(e => e == null))
            {
                return;
            }
            int gold = 0, reGold = 0, reStone = 0;
            var items = new List<int>();
            foreach (var slot in slots)
            {
                gold += Rules.SellPrice(slot.Equip);
                reGold += Rules.MoneyBack(slot.Equip);
                reStone += Rules.StoneBack(slot.Equip);
                items.AddRange(GemsBack(client, slot.Equip));
                Rules.EmptySlot(client, slot);
            }
            gold += reGold;
            client.Gold += gold;
            if (reStone > 0)
            {
                Rules.AddItems(client, Rules.StoneId, reStone);
                items.Add(Rules.StoneId);
            }
            s.Send(311, new SellEquipRP { Gold = gold, ReGold = reGold, ReStone = reStone });
            if (items.Count > 0)
            {
                SendItemTotals(s, items);
            }
        }

        /// <summary>
        /// The gems of an equip back into the bag; their ids.
        /// </summary>
        private static List<int> GemsBack(Client client, Equip equip)
        {
            var ids = new List<int>();
            foreach (var gem in equip.Slots.Where(g => g.GLv > 0))
            {
                Rules.AddItems(client, gem.GLv, 1);
                ids.Add(gem.GLv);
            }
            return ids;
        }

        /// <summary>
        /// ReforgeRQ (312) → 313: up to six bag equips melted into 熔炼值 (MeltValue), with their
        /// 玄晶, half their reinforce 银两 and their gems back. The reply's Baoshi holds the new
        /// totals that Reforged shows; a 323 total then sets the counts and 银两, which Reforged
        /// does not.
        /// </summary>
        private void Melt(GameSession s, ReforgeRQ rq)
        {
            var client = s.Account.Client;
            var ids = (rq.Ids ?? new List<int>()).Distinct().ToList();
            if (ids.Count == 0 || ids.Count > 6)
            {
                Error(s, 312, "请选择1-6件装备");
                return;
            }
            var slots = ids.Select(id => BagEquip(s, 312, id)).ToList();
            if (slots.Any(e => e == null))
            {
                return;
            }
            int gold = 0, reStone = 0;
            var items = new List<int>();
            foreach (var slot in slots)
            {
                client.Self.ReforgeValue += Rules.MeltValue(slot.Equip);
                gold += Rules.MoneyBack(slot.Equip);
                reStone += Rules.StoneBack(slot.Equip);
                items.AddRange(GemsBack(client, slot.Equip));
                Rules.EmptySlot(client, slot);
            }
            client.Gold += gold;
            if (reStone > 0)
            {
                Rules.AddItems(client, Rules.StoneId, reStone);
                items.Add(Rules.StoneId);
            }
            Rules.TodaysVitality(s.Account).ReforgeCount++;
            var baoshi = items.Distinct().Select(id => client.Items[id]).ToList();
            s.Send(313, new ReforgeRP
            {
                ReforgeValue = client.Self.ReforgeValue,
                Reforged = new List<ESlot>(),
                Gold = gold,
                ReStone = reStone,
                Baoshi = baoshi
            });
            SendItemTotals(s, items, gold);
        }

        /// <summary>
        /// ForgeRQ (314) → 315: the offered equip into the first free bag slot for its 熔炼值, and
        /// a new offer.
        /// </summary>
        private void Forge(GameSession s, ForgeRQ rq)
        {
            var client = s.Account.Client;
            var cost = Rules.ForgeCost(client.Forge);
            if (client.FreeESlots.Count == 0)
            {
                Error(s, 314, "背包已满");
                return;
            }
            if (client.Self.ReforgeValue < cost)
            {
                Error(s, 314, "熔炼值不足");
                return;
            }
            client.Self.ReforgeValue -= cost;
            var slot = Rules.ToBag(client, client.Forge);
            client.Forge = Rules.NewForge(client.Self);
            Rules.TodaysVitality(s.Account).ForgeCount++;
            s.Send(315, new ForgeRP { ReforgeCost = cost, Forged = slot, NewForge = client.Forge });
        }

        /// <summary>
        /// RefreshForgeRQ (316) → 317: a new offer, two free a day, then 20, 40 ... 元宝, at most 22.
        /// </summary>
        private void RefreshForge(GameSession s, RefreshForgeRQ rq)
        {
            var client = s.Account.Client;
            var price = Rules.ForgeRefreshPrice(client.Self.ReforgeRefresh);
            if (client.Self.ReforgeRefresh >= 22)
            {
                Error(s, 316, "刷新次数用尽");
                return;
            }
            if (client.Money < price)
            {
                Error(s, 316, "元宝不足");
                return;
            }
            client.Money -= price;
            client.Self.ReforgeRefresh++;
            client.Forge = Rules.NewForge(client.Self);
            s.Send(317, new RefreshForgeRP { NewForge = client.Forge, Refresh = client.Self.ReforgeRefresh, Money = client.Money });
        }

        /// <summary>
        /// AddPackageRQ (731) → 732: ten more bag slots for 100 元宝, as many times as the VIP
        /// level's buypackage (config.xml) allows.
        /// </summary>
        private void AddPackage(GameSession s, AddPackageRQ rq)
        {
            var client = s.Account.Client;
            int allowed;
            Rules.VipPackages.TryGetValue(client.Self.VipLevel, out allowed);
            if (client.PackCap / 10 - 5 >= allowed)
            {
                Error(s, 731, "购买次数已用完，提升VIP等级可提升购买次数");
                return;
            }
            if (client.Money < Rules.PackPrice)
            {
                Error(s, 731, "元宝不足");
                return;
            }
            client.Money -= Rules.PackPrice;
            var caps = new List<int>();
            for (var i = 0; i < 10; i++)
            {
                caps.Add(Rules.AddFreeSlot(client).Id);
            }
            client.PackCap += caps.Count;
            s.Send(732, new AddPackageRP { Caps = caps, Money = client.Money });
        }

        /// <summary>
        /// MineRQ (833) Type 7, opening a chest item (ChestId 22-25; the mining handler hands it
        /// here) → 323 twice: the chest's new total without text, then what it held, as deltas
        /// with a float text: chest n (1-4) gives a gem of level 2n, n 初级英雄帖 and 100n 声望.
        /// </summary>
        partial void OpenChest(GameSession s, MineRQ rq, ref bool handled)
        {
            handled = true;
            var client = s.Account.Client;
            if (rq.ChestId < Rules.FirstChest || rq.ChestId > Rules.LastChest || Rules.ItemCount(client, rq.ChestId) < 1)
            {
                Error(s, 833, "没有该宝箱");
                return;
            }
            var tier = rq.ChestId - Rules.FirstChest + 1;
            Rules.AddItems(client, rq.ChestId, -1);
            SendItemTotals(s, new[] { rq.ChestId });
            Rules.AddItems(client, 2 * tier, 1);
            Rules.AddItems(client, Rules.LowTicketId, tier);
            client.Self.Popularity += 100 * tier;
            s.Send(323, new GetItemRP
            {
                Items = new List<Item> { Rules.BagItem(2 * tier, 1), Rules.BagItem(Rules.LowTicketId, tier) },
                Type = 1,
                Equips = new List<ESlot>(),
                Popularity = 100 * tier,
                show = true
            });
        }
    }
}
