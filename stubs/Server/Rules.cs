// Stand-in for the login/version service and the game server (not the real server's rules): how
// a new character is made and the plainest formulas that keep its numbers consistent (attributes
// from level and worn equips, power from attributes, experience per level).
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;

namespace ServerStub
{
    public static partial class Rules
    {
        /// <summary>
        /// A new bag: 50 slots (PackPage counts bought bags as PackCap / 10 - 5).
        /// </summary>
        public const int StartPackCap = 50;

        /// <summary>
        /// Remaining boss fights and PVP fights of a new day.
        /// </summary>
        public const int DayBossCount = 3;
        public const int DayPvpCount = 10;

        public static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Milliseconds since 1970 (UTC), as JXComponent.GetTime reads the activity times.
        /// </summary>
        public static long NowMs()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        /// <summary>
        /// Experience a level needs.
        /// </summary>
        public static int LevelExp(int level)
        {
            return 100 * level * level;
        }

        /// <summary>
        /// How many skills a sequence holds at a level (SkillChangePop.Show's rule).
        /// </summary>
        public static int SeqMax(int level)
        {
            if (level >= 35) return 4;
            if (level >= 25) return 3;
            if (level >= 15) return 2;
            return 1;
        }

        public static Client NewClient(int id, string account, NewPlayerRQ rq, Settings settings, GameConfig config)
        {
            var level = settings.StartLevel;
            var now = Now();
            var self = new Player
            {
                Id = id.ToString(),
                Career = rq.Career,
                Gender = rq.Gender,
                Level = level,
                Name = rq.PlayerName,
                Exp = 0,
                Rank = 0,
                ESlots = new Dictionary<EQUIP_TYPE, ESlot>(),
                BossCount = DayBossCount,
                PvpCount = DayPvpCount,
                YaoYaoFree = 1,
                Guide1 = 0,
                Sign = string.Empty,
                CreateTime = now,
                LastGiftTime = now
            };
            var skills = config.OpenSkills(rq.Career, level).Take(SeqMax(level)).Select(s => s.Id).ToList();
            self.NormalSeq = new List<int>(skills);
            self.BossSeq = new List<int>(skills);
            self.PvpSeq = new List<int>(skills);

            var client = new Client
            {
                Id = id,
                Name = account,
                PackCap = StartPackCap,
                Map = 1,
                TopMap = 1,
                Gold = settings.StartGold,
                Money = settings.StartMoney,
                Self = self,
                AllESlots = new Dictionary<int, ESlot>(),
                FreeESlots = new List<int>(),
                Mercenaries = new Dictionary<string, Mercenary>(),
                Items = new Dictionary<int, Item>(),
                MerA = string.Empty,
                MerB = string.Empty,
                Forge = NewEquip(EQUIP_TYPE.MAIN_HAND, rq.Career, level, 3),
                BuyItem1 = new List<Item>(),
                BuyEquip1 = new List<Equip>(),
                MarketItems = new List<MarketItem>(),
                PvpBuy = new List<Item>(),
                LoginTime = now
            };
            // Slots 1-10 are worn (slot id = EQUIP_TYPE), then the bag's free slots.
            foreach (EQUIP_TYPE type in Enum.GetValues(typeof(EQUIP_TYPE)))
            {
                var slot = new ESlot { Id = (int)type, HId = self.Id, Equip = NewEquip(type, rq.Career, 1, 0) };
                client.AllESlots.Add(slot.Id, slot);
                self.ESlots.Add(type, slot);
            }
            for (var i = 0; i < StartPackCap; i++)
            {
                AddFreeSlot(client);
            }
            UpdatePlayer(self, client);
            return client;
        }

        /// <summary>
        /// A new empty bag slot under the next free slot id.
        /// </summary>
        public static ESlot AddFreeSlot(Client client)
        {
            var slot = new ESlot { Id = client.AllESlots.Keys.Max() + 1, HId = string.Empty };
            slot.Equip = new Equip { Eid = -1, VA = new List<EA>(), Slots = new List<GSlot>(), SAttrs = new List<SA>() };
            client.AllESlots.Add(slot.Id, slot);
            client.FreeESlots.Add(slot.Id);
            return slot;
        }

        /// <summary>
        /// The main attribute of each slot type: weapons attack, armour defends, the rest adds
        /// life, speed, hit or critical.
        /// </summary>
        public static AID MainAttr(EQUIP_TYPE type, int career)
        {
            switch (type)
            {
                case EQUIP_TYPE.MAIN_HAND:
                    return AID.ATK;
                case EQUIP_TYPE.OFF_HAND:
                    return CareerAttr(career);
                case EQUIP_TYPE.CLOTH:
                case EQUIP_TYPE.NECKLACE:
                    return AID.HP;
                case EQUIP_TYPE.SHOE:
                    return AID.SPD;
                case EQUIP_TYPE.ACCESSORY:
                    return AID.HIT;
                case EQUIP_TYPE.RING:
                    return AID.CRI;
            }
            return AID.DEF;
        }

        /// <summary>
        /// 明教 strength, 唐门 agility, 武当 inner force (CharPage marks the same one green).
        /// </summary>
        public static AID CareerAttr(int career)
        {
            switch (career)
            {
                case 1:
                    return AID.STR;
                case 2:
                    return AID.AGI;
            }
            return AID.INT;
        }

        /// <summary>
        /// An equip of a level with vaCount extra attributes (its quality: 0 white ... 4 orange).
        /// Weapons and manuals are for their career only (Limit), the rest for any.
        /// </summary>
        public static Equip NewEquip(EQUIP_TYPE type, int career, int level, int vaCount)
        {
            var main = MainAttr(type, career);
            var equip = new Equip
            {
                Eid = 1000 + career * 100 + (int)type,
                Name = (level == 1 && vaCount == 0 ? "新手" : string.Empty) + type.ToTxt(),
                Type = type,
                Limit = type == EQUIP_TYPE.MAIN_HAND || type == EQUIP_TYPE.OFF_HAND ? career : 0,
                Level = level,
                RLevel = 0,
                MA = new EA { Id = (int)main, Type = 1, Value = AttrStep(main) * (level + 1) },
                VA = new List<EA>(),
                Slots = new List<GSlot>(),
                SAttrs = new List<SA>(),
                Guid = Guid.NewGuid().ToString("N"),
                Discount = 100,
                MaxVA = 4,
                IsBest = 0
            };
            var extra = new[] { AID.STR, AID.AGI, AID.INT, AID.STA };
            for (var i = 0; i < vaCount; i++)
            {
                equip.VA.Add(new EA { Id = (int)extra[i % extra.Length], Type = 1, Value = 2 * (level + 1) });
            }
            AddSocketsAndTiers(equip, vaCount);
            equip.Score = equip.MA.Value + equip.VA.Sum(v => v.Value);
            return equip;
        }

        private static int AttrStep(AID id)
        {
            switch (id)
            {
                case AID.HP:
                    return 25;
                case AID.ATK:
                    return 5;
            }
            return 2;
        }

        /// <summary>
        /// AbsE: the main and extra attributes of the worn equips (a slot's Eid 1000 or below is
        /// empty).
        /// </summary>
        public static void AddEquipAttrs(Dictionary<AID, CA> attrs, IEnumerable<ESlot> slots)
        {
            foreach (var slot in slots)
            {
                var equip = slot.Equip;
                if (equip == null || equip.Eid <= 1000)
                {
                    continue;
                }
                attrs[(AID)equip.MA.Id].AbsE += equip.MA.Value;
                foreach (var va in equip.VA)
                {
                    attrs[(AID)va.Id].AbsE += va.Value;
                }
            }
        }

        /// <summary>
        /// Recomputes a player's attributes (AbsC from level and career, AbsE from worn equips),
        /// power and experience bar.
        /// </summary>
        public static void UpdatePlayer(Player self, Client client)
        {
            var level = self.Level;
            var attrs = new Dictionary<AID, CA>();
            foreach (AID id in Enum.GetValues(typeof(AID)))
            {
                attrs[id] = new CA { Id = (int)id };
            }
            attrs[AID.STR].AbsC = 8 + 2 * level;
            attrs[AID.AGI].AbsC = 8 + 2 * level;
            attrs[AID.INT].AbsC = 8 + 2 * level;
            attrs[AID.STA].AbsC = 10 + 3 * level;
            attrs[CareerAttr(self.Career)].AbsC = 10 + 4 * level;
            attrs[AID.HP].AbsC = 10 * attrs[AID.STA].AbsC;
            attrs[AID.MP].AbsC = 50 + 5 * attrs[AID.INT].AbsC;
            attrs[AID.ATK].AbsC = 2 * attrs[CareerAttr(self.Career)].AbsC;
            attrs[AID.DEF].AbsC = 5 + 2 * level;
            attrs[AID.SPD].AbsC = 100;
            attrs[AID.HIT].AbsC = 100 + level;
            attrs[AID.EVA].AbsC = 10;
            attrs[AID.CRI].AbsC = 10;
            AddEquipAttrs(attrs, self.ESlots.Values);
            AddGemsAndTiers(self, attrs);
            self.Attrs = attrs;
            self.Power = attrs[AID.STR].GetValue() + attrs[AID.AGI].GetValue() + attrs[AID.INT].GetValue()
                + attrs[AID.STA].GetValue() + 2 * attrs[AID.ATK].GetValue() + 2 * attrs[AID.DEF].GetValue()
                + attrs[AID.HP].GetValue() / 10 + attrs[AID.MP].GetValue() / 10;
            self.LevelExp = LevelExp(level);
            self.NextExp = (int)(self.LevelExp - self.Exp);
        }
    }
}
