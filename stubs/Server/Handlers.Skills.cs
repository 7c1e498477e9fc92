// Stand-in for the game server (not the real server's rules): skill sequences and mercenaries
// (recruit, company slots, 传功 and 领悟).
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Prototype;

namespace ServerStub
{
    public partial class Handlers
    {
        partial void RegisterSkills()
        {
            On<ChangeSkillRQ>(320, ChangeSkill);
            On<RecruitRQ>(380, Recruit);
            On<SetCompanyRQ>(390, SetCompany);
            On<InheritRQ>(332, Inherit);
            On<LearnRQ>(333, Learn);
        }

        /// <summary>
        /// ChangeSkillRQ (320) → 321: the sequence of a kind of fight (normal, boss, PVP), which
        /// the next fight of that kind uses. Each skill must be the career's and open at the
        /// player's level, and no more than the level allows (SkillChangePop's Max).
        /// </summary>
        private void ChangeSkill(GameSession s, ChangeSkillRQ rq)
        {
            var self = s.Account.Client.Self;
            var seq = rq.Seq ?? new List<int>();
            var open = _world.Config.OpenSkills(self.Career, self.Level).Select(k => k.Id).ToList();
            if (seq.Count > Rules.SeqMax(self.Level) || seq.Distinct().Count() != seq.Count || seq.Any(id => !open.Contains(id)))
            {
                Error(s, 320, "技能选择有误");
                return;
            }
            switch (rq.Type)
            {
                case SKILL_SEQ_TYPE.NORMAL:
                    self.NormalSeq = new List<int>(seq);
                    break;
                case SKILL_SEQ_TYPE.BOSS:
                    self.BossSeq = new List<int>(seq);
                    break;
                case SKILL_SEQ_TYPE.PVP:
                    self.PvpSeq = new List<int>(seq);
                    break;
                default:
                    Error(s, 320, "技能选择有误");
                    return;
            }
            s.Send(321, new ChangeSkillRP { Ok = true });
        }

        /// <summary>
        /// RecruitRQ (380) → 323 (ticket and 菩提果 totals) then 381. Type 1 初级: free while its
        /// cooldown is over and free draws are left, else one 初级英雄帖. Type 2 高级: free when
        /// its cooldown is over, else one 高级英雄帖. Type 3: one free when its cooldown is over,
        /// else 300 元宝; ten for 2700 元宝, each with a 菩提果, and every tenth (F10000 counts
        /// them) is orange.
        /// </summary>
        private void Recruit(GameSession s, RecruitRQ rq)
        {
            var account = s.Account;
            var client = account.Client;
            var now = DateTime.Now;
            var count = rq.Type == 3 && rq.Count == 10 ? 10 : 1;
            var ptg = 0;
            switch (rq.Type)
            {
                case 1:
                    if (now >= account.R10At && account.Free10 > 0)
                    {
                        account.Free10--;
                        account.R10At = now + Rules.R10Cd;
                    }
                    else if (Rules.AddMerItems(client, Rules.LowTicketId, 0).Count > 0)
                    {
                        Rules.AddMerItems(client, Rules.LowTicketId, -1);
                    }
                    else
                    {
                        Error(s, 380, "初级英雄帖不足");
                        return;
                    }
                    break;
                case 2:
                    if (now >= account.R100At)
                    {
                        account.R100At = now + Rules.R100Cd;
                    }
                    else if (Rules.AddMerItems(client, Rules.HighTicketId, 0).Count > 0)
                    {
                        Rules.AddMerItems(client, Rules.HighTicketId, -1);
                    }
                    else
                    {
                        Error(s, 380, "高级英雄帖不足");
                        return;
                    }
                    break;
                case 3:
                    if (count == 1 && now >= account.R10000At)
                    {
                        account.R10000At = now + Rules.R10000Cd;
                    }
                    else
                    {
                        var price = count == 10 ? Rules.RecruitTenPrice : Rules.RecruitPrice;
                        if (client.Money < price)
                        {
                            Error(s, 380, "元宝不足");
                            return;
                        }
                        client.Money -= price;
                    }
                    ptg = count;
                    break;
                default:
                    Unhandled(s, 380, " Type " + rq.Type);
                    return;
            }
            Rules.TodaysVitality(account).RecruitCount++;
            var mers = new List<Mercenary>();
            for (var i = 0; i < count; i++)
            {
                var qlv = Rules.DrawQLv(rq.Type);
                if (rq.Type == 3)
                {
                    if (account.F10000 >= 9)
                    {
                        qlv = 4;
                        account.F10000 = 0;
                    }
                    else
                    {
                        account.F10000++;
                    }
                }
                mers.Add(Rules.NewMercenary(account, _world.Config, qlv));
            }
            Rules.AddMerItems(client, Rules.PtgId, ptg);
            var items = new[] { Rules.PtgId, Rules.LowTicketId, Rules.HighTicketId }.Select(id => Rules.AddMerItems(client, id, 0)).ToList();
            s.Send(323, new GetItemRP { Items = items, Type = 0, Equips = new List<ESlot>(), show = false });
            account.R10Left = Rules.LeftMs(account.R10At);
            account.R100Left = Rules.LeftMs(account.R100At);
            account.R10000Left = Rules.LeftMs(account.R10000At);
            s.Send(381, new RecruitRP
            {
                Mers = mers,
                Type = rq.Type,
                R10Left = account.R10Left,
                R100Left = account.R100Left,
                R10000Left = account.R10000Left,
                Free10 = account.Free10,
                Money = client.Money,
                F10000 = account.F10000,
                Ptg = ptg
            });
        }

        /// <summary>
        /// SetCompanyRQ (390) → 391: puts a mercenary in slot 1 (A, from level 15) or 2 (B, from
        /// level 50), or rests the slot's mercenary (Id "").
        /// </summary>
        private void SetCompany(GameSession s, SetCompanyRQ rq)
        {
            var client = s.Account.Client;
            var id = rq.Id ?? string.Empty;
            if (rq.AorB != 1 && rq.AorB != 2)
            {
                Error(s, 390, "门客位置有误");
                return;
            }
            if (id.Length > 0)
            {
                if (!client.Mercenaries.ContainsKey(id))
                {
                    Error(s, 390, "没有该门客");
                    return;
                }
                if (client.Self.Level < 15)
                {
                    Error(s, 390, "门客系统15级开放");
                    return;
                }
                if (rq.AorB == 2 && client.Self.Level < 50)
                {
                    Error(s, 390, "需要50级才能装备第二个门客");
                    return;
                }
                if ((rq.AorB == 1 ? client.MerB : client.MerA) == id)
                {
                    Error(s, 390, "该门客已出战");
                    return;
                }
            }
            if (rq.AorB == 1)
            {
                client.MerA = id;
            }
            else
            {
                client.MerB = id;
            }
            s.Send(391, new SetCompanyRP { AorB = rq.AorB, Id = id });
        }

        /// <summary>
        /// InheritRQ (332) → 323 (the sacrifices' hand equips, into the bag) then 334: the
        /// sacrifices' 功力 experience (by quality, plus their own) raises the target's 功力
        /// level, up to its level, for their silver (InheritPop.ShowCost's numbers).
        /// </summary>
        private void Inherit(GameSession s, InheritRQ rq)
        {
            var client = s.Account.Client;
            Mercenary target;
            var ids = (rq.Sacrifices ?? new List<string>()).Distinct().ToList();
            if (rq.Target == null || !client.Mercenaries.TryGetValue(rq.Target, out target) || ids.Count == 0)
            {
                Error(s, 332, "请选择门客");
                return;
            }
            if (ids.Any(id => id == rq.Target || id == client.MerA || id == client.MerB || !client.Mercenaries.ContainsKey(id)))
            {
                Error(s, 332, "无门客可进行传功");
                return;
            }
            if (target.RLevel >= target.Level)
            {
                Error(s, 332, "当前功力等级已满");
                return;
            }
            var sacrifices = ids.Select(id => client.Mercenaries[id]).ToList();
            var cost = sacrifices.Sum(m => Rules.InheritCost[Math.Min(m.QLv, 4)]);
            if (client.Gold < cost)
            {
                Error(s, 332, "银两不足");
                return;
            }
            var equips = sacrifices.SelectMany(m => m.ESlots.Values).Where(e => e.Equip.Eid > 1000).ToList();
            if (equips.Count > client.FreeESlots.Count)
            {
                Error(s, 332, "背包已满");
                return;
            }
            var toBag = new List<ESlot>();
            foreach (var worn in equips)
            {
                var slot = client.AllESlots[client.FreeESlots[0]];
                client.FreeESlots.RemoveAt(0);
                slot.Equip = worn.Equip;
                toBag.Add(slot);
            }
            foreach (var m in sacrifices)
            {
                target.RExp += Rules.InheritExp[Math.Min(m.QLv, 4)] + m.RExp;
                foreach (var slot in m.ESlots.Values)
                {
                    client.AllESlots.Remove(slot.Id);
                }
                client.Mercenaries.Remove(m.Id);
            }
            while (target.RLevel < target.Level && target.RExp >= Rules.RExpNeed(target.RLevel))
            {
                target.RExp -= Rules.RExpNeed(target.RLevel);
                target.RLevel++;
            }
            client.Gold -= cost;
            Rules.UpdateMercenary(target);
            if (toBag.Count > 0)
            {
                s.Send(323, new GetItemRP { Items = new List<Item>(), Type = 0, Equips = toBag, show = false });
            }
            s.Send(334, new MerInfoUpdateRP { NewMer = target, Gold = client.Gold });
        }

        /// <summary>
        /// LearnRQ (333) → 334 then 323 (the 菩提果 total, after the client's own subtraction):
        /// the next 领悟 level needs 功力 level ten times it, and its 菩提果 and silver.
        /// </summary>
        private void Learn(GameSession s, LearnRQ rq)
        {
            var client = s.Account.Client;
            Mercenary mer;
            if (rq.Target == null || !client.Mercenaries.TryGetValue(rq.Target, out mer))
            {
                Error(s, 333, "请选择门客");
                return;
            }
            var next = mer.LLevel + 1;
            if (next > 10)
            {
                Error(s, 333, "领悟等级已满");
                return;
            }
            if (mer.RLevel < next * 10)
            {
                Error(s, 333, "功力等级不足");
                return;
            }
            if (Rules.AddMerItems(client, Rules.PtgId, 0).Count < Rules.LearnPtg[next])
            {
                Error(s, 333, "菩提果不足");
                return;
            }
            if (client.Gold < Rules.LearnGold[next])
            {
                Error(s, 333, "银两不足");
                return;
            }
            Rules.AddMerItems(client, Rules.PtgId, -Rules.LearnPtg[next]);
            client.Gold -= Rules.LearnGold[next];
            mer.LLevel = next;
            Rules.UpdateMercenary(mer);
            s.Send(334, new MerInfoUpdateRP { NewMer = mer, Gold = client.Gold });
            s.Send(323, new GetItemRP { Items = new List<Item> { client.Items[Rules.PtgId] }, Type = 0, Equips = new List<ESlot>(), show = false });
        }
    }
}
