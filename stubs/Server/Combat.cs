// Stand-in for the game server (not the real server's rules): the fight itself, as the client's
// CombatPage plays it back — two sides of up to three fighters (slots 0-2 and 3-5), rounds in
// which every living fighter, fastest first, takes one turn of acts (a skill's MP cost, then its
// hit, critical hit or dodge), until one side has fallen or the round limit is reached. Used for
// the map's monsters, the map bosses and (Combat.Pvp) fights between two players.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Assets.Game.Component.Page;
using Assets.Game.Prototype;

namespace ServerStub
{
    public partial class GameConfig
    {
        private Dictionary<int, int> _skillMp;
        private Dictionary<int, int> _mapLevels;
        private Dictionary<int, int> _vipBossBuys;
        private Dictionary<int, int> _vipQuickBuys;

        /// <summary>
        /// MP cost of each skill (config.xml's skills, mp).
        /// </summary>
        public Dictionary<int, int> SkillMp
        {
            get { return _skillMp; }
        }

        /// <summary>
        /// Level of each map (config.xml's maps, level).
        /// </summary>
        public Dictionary<int, int> MapLevels
        {
            get { return _mapLevels; }
        }

        /// <summary>
        /// Boss attempts that each VIP level may buy a day (config.xml's vipinfos, buybossadd).
        /// </summary>
        public Dictionary<int, int> VipBossBuys
        {
            get { return _vipBossBuys; }
        }

        /// <summary>
        /// Quick combats that each VIP level may buy a day (vipinfos, buyquickbattle).
        /// </summary>
        public Dictionary<int, int> VipQuickBuys
        {
            get { return _vipQuickBuys; }
        }

        /// <summary>
        /// Reads the skills' MP costs, the maps' levels and the VIP levels' buy limits once.
        /// </summary>
        public void LoadCombatTables(string dataDir)
        {
            if (_skillMp != null)
            {
                return;
            }
            var root = XElement.Parse(File.ReadAllText(Path.Combine(dataDir, "config.xml")));
            var skillMp = new Dictionary<int, int>();
            foreach (var element in root.Element("skills").Elements("skill"))
            {
                skillMp[int.Parse(element.Attribute("id").Value.Trim())] = int.Parse(element.Attribute("mp").Value.Trim());
            }
            var mapLevels = new Dictionary<int, int>();
            foreach (var element in root.Element("maps").Elements("map"))
            {
                mapLevels[int.Parse(element.Attribute("id").Value)] = int.Parse(element.Attribute("level").Value);
            }
            _vipBossBuys = new Dictionary<int, int>();
            _vipQuickBuys = new Dictionary<int, int>();
            foreach (var element in root.Element("vipinfos").Elements("vipinfo"))
            {
                var level = int.Parse(element.Attribute("level").Value);
                _vipBossBuys[level] = int.Parse(element.Attribute("buybossadd").Value);
                _vipQuickBuys[level] = int.Parse(element.Attribute("buyquickbattle").Value);
            }
            _mapLevels = mapLevels;
            _skillMp = skillMp;
        }
    }

    /// <summary>
    /// One fighter: its starting copy (as the client shows it) and the numbers the fight uses.
    /// </summary>
    public class Fighter
    {
        public CombatCopy Copy;
        public int Atk;
        public int Def;
        public int Hit;
        public int Eva;
        public int Cri;

        /// <summary>
        /// Skills tried in turn (each needs its MP); a turn without one is a normal attack (100).
        /// </summary>
        public List<int> Seq = new List<int>();

        public Dictionary<int, int> SkillMp = new Dictionary<int, int>();

        public int Hp;
        public int Mp;
        public int NextSkill;
    }

    public static class Combat
    {
        /// <summary>
        /// The normal attack's skill id (GameRoot adds it to the client's skills).
        /// </summary>
        public const int NormalAttack = 100;

        /// <summary>
        /// A fight that no side wins within this many rounds is lost by the first side.
        /// </summary>
        public const int MaxRounds = 20;

        public const int MaxMap = 10;

        /// <summary>
        /// A fight between two players, each with its PVP skill sequence and its company
        /// mercenaries: the attacker in slots 0-2, the defender in 3-5. Gold, Exp and Stone of the
        /// result are left 0 for the caller to fill in (the client counts Gold > 0 as a win).
        /// </summary>
        public static Combat1Result Pvp(World world, Client attacker, Client defender, out bool won)
        {
            return Fight(Side(world, attacker, attacker.Self.PvpSeq, 0), Side(world, defender, defender.Self.PvpSeq, 3), out won);
        }

        /// <summary>
        /// A player's side: the player with a skill sequence in the first slot, then the company
        /// mercenaries (Client.MerA, MerB) with their own skill.
        /// </summary>
        public static List<Fighter> Side(World world, Client client, List<int> seq, int firstIdx)
        {
            world.Config.LoadCombatTables(world.Settings.DataDir);
            var side = new List<Fighter>();
            var self = client.Self;
            side.Add(FromUnit(world, self, firstIdx, seq, 0, 0));
            foreach (var id in new[] { client.MerA, client.MerB })
            {
                Mercenary mercenary;
                if (string.IsNullOrEmpty(id) || client.Mercenaries == null || !client.Mercenaries.TryGetValue(id, out mercenary) || mercenary.Attrs == null)
                {
                    continue;
                }
                side.Add(FromUnit(world, mercenary, firstIdx + side.Count, new List<int> { mercenary.Skill }, mercenary.QLv, mercenary.IsLastQuality));
            }
            return side;
        }

        private static Fighter FromUnit(World world, CombatUnit unit, int idx, List<int> seq, int quality, int lastQuality)
        {
            var attrs = unit.Attrs;
            Func<AID, int> value = id =>
            {
                CA ca;
                return attrs != null && attrs.TryGetValue(id, out ca) ? ca.GetValue() : 0;
            };
            var fighter = new Fighter
            {
                Atk = value(AID.ATK),
                Def = value(AID.DEF),
                Hit = value(AID.HIT),
                Eva = value(AID.EVA),
                Cri = value(AID.CRI),
                Copy = new CombatCopy
                {
                    Id = unit.Id,
                    Idx = idx,
                    Lv = unit.Level,
                    Name = unit.Name,
                    Hp = Math.Max(1, value(AID.HP)),
                    HpMax = Math.Max(1, value(AID.HP)),
                    Mp = value(AID.MP),
                    MpMax = value(AID.MP),
                    Spd = value(AID.SPD),
                    Career = unit.Career,
                    Gender = unit.Gender,
                    QualityGrade = quality,
                    IsLastQuality = lastQuality
                }
            };
            foreach (var id in seq ?? new List<int>())
            {
                int mp;
                if (world.Config.SkillMp.TryGetValue(id, out mp))
                {
                    fighter.Seq.Add(id);
                    fighter.SkillMp[id] = mp;
                }
            }
            return fighter;
        }

        /// <summary>
        /// A map's level (config.xml), 1 for an unknown map.
        /// </summary>
        public static int MapLevel(World world, int map)
        {
            world.Config.LoadCombatTables(world.Settings.DataDir);
            int level;
            return world.Config.MapLevels.TryGetValue(map, out level) ? Math.Max(1, level) : 1;
        }

        /// <summary>
        /// The monster of a map (its level is the map's), or its boss (five levels up and
        /// stronger), in the enemy's first slot.
        /// </summary>
        public static Fighter Monster(World world, int map, bool boss, int idx)
        {
            var level = MapLevel(world, map) + (boss ? 5 : 0);
            string mapName;
            world.Config.MapNames.TryGetValue(map, out mapName);
            var hp = (boss ? 12 : 8) * (10 + 3 * level);
            return new Fighter
            {
                Atk = (boss ? 14 : 10) + 4 * level,
                Def = 2 + level,
                Hit = 100 + level,
                Eva = 5,
                Cri = 5,
                Copy = new CombatCopy
                {
                    Id = (boss ? "boss" : "monster") + map,
                    Idx = idx,
                    Lv = level,
                    Name = (mapName ?? string.Empty) + (boss ? "首领" : "山贼"),
                    Hp = hp,
                    HpMax = hp,
                    Mp = 0,
                    MpMax = 0,
                    Spd = 90,
                    Career = 0,
                    Gender = 1,
                    QualityGrade = 0,
                    IsLastQuality = 0
                }
            };
        }

        /// <summary>
        /// Fights side a against side b (their copies' Idx already set: a in 0-2, b in 3-5) until
        /// one side has fallen; won tells whether b fell. Gold, Exp and Stone are left 0.
        /// </summary>
        public static Combat1Result Fight(List<Fighter> a, List<Fighter> b, out bool won)
        {
            var all = a.Concat(b).ToList();
            foreach (var f in all)
            {
                f.Hp = f.Copy.Hp;
                f.Mp = f.Copy.Mp;
                f.NextSkill = 0;
            }
            var result = new Combat1Result
            {
                Rounds = new List<CombatRound>(),
                P1 = a.Select(f => f.Copy).ToList(),
                P2 = b.Select(f => f.Copy).ToList()
            };
            for (var rid = 1; rid <= MaxRounds && Alive(a) && Alive(b); rid++)
            {
                var round = new CombatRound { Rid = rid, Turns = new List<CombatTurn>() };
                foreach (var f in all.OrderByDescending(x => x.Copy.Spd).ThenBy(x => x.Copy.Idx).ToList())
                {
                    if (f.Hp <= 0)
                    {
                        continue;
                    }
                    var enemies = a.Contains(f) ? b : a;
                    var target = enemies.FirstOrDefault(x => x.Hp > 0);
                    if (target == null)
                    {
                        break;
                    }
                    round.Turns.Add(Turn(f, target));
                }
                result.Rounds.Add(round);
            }
            won = Alive(a) && !Alive(b);
            return result;
        }

        private static bool Alive(List<Fighter> side)
        {
            return side.Any(f => f.Hp > 0);
        }

        /// <summary>
        /// One turn: the next skill of the sequence that the MP allows (its cost first, then its
        /// hit at 1.5 times), else a normal attack. A hit may be dodged (Eva against Hit) or
        /// critical (Cri, 1.5 times).
        /// </summary>
        private static CombatTurn Turn(Fighter f, Fighter target)
        {
            var turn = new CombatTurn { Idx = f.Copy.Idx, Acts = new List<CombatAct>() };
            var skill = NormalAttack;
            if (f.Seq.Count > 0)
            {
                var next = f.Seq[f.NextSkill % f.Seq.Count];
                if (f.SkillMp[next] <= f.Mp)
                {
                    skill = next;
                    f.NextSkill++;
                    f.Mp -= f.SkillMp[next];
                    turn.Acts.Add(new CombatAct { InvokerIdx = f.Copy.Idx, TarIdx = target.Copy.Idx, SkillId = (int)ACT_TYPE.MP_COST, StateType = 0, Value = f.SkillMp[next] });
                }
            }
            var dice = Rules.Dice;
            if (dice.Next(f.Hit + target.Eva) < target.Eva)
            {
                turn.Acts.Add(new CombatAct { InvokerIdx = f.Copy.Idx, TarIdx = target.Copy.Idx, SkillId = skill, StateType = (int)STATE_TYPE.EVA, Value = 0 });
                return turn;
            }
            var damage = Math.Max(1, f.Atk - target.Def / 2) * (90 + dice.Next(21)) / 100;
            if (skill != NormalAttack)
            {
                damage = damage * 3 / 2;
            }
            var state = STATE_TYPE.HIT;
            if (dice.Next(f.Cri + 200) < f.Cri)
            {
                state = STATE_TYPE.CRI;
                damage = damage * 3 / 2;
            }
            damage = Math.Max(1, Math.Min(damage, target.Hp));
            target.Hp -= damage;
            turn.Acts.Add(new CombatAct { InvokerIdx = f.Copy.Idx, TarIdx = target.Copy.Idx, SkillId = skill, StateType = (int)state, Value = damage });
            return turn;
        }
    }
}
