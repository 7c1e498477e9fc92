// Stand-in for the game server (not the real server's rules): each account's gifts (sign-in,
// server, grade, boss, online, vitality, VIP level and activation-code gifts), the pay list and the
// VIP thresholds read from the game's config.xml. Nothing here takes a payment: the amount paid
// stays 0, and a VIP level or a monthly card comes only from a test's own call on the account.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Assets.Game.Message;
using Assets.Game.Prototype;

namespace ServerStub
{
    public partial class Settings
    {
        /// <summary>
        /// invite-code: the activation code that GiftBagInvitePop redeems, once per account.
        /// </summary>
        public string InviteCode = "JX2015";
    }

    public partial class Account
    {
        /// <summary>
        /// Sign-in (签到) and server-opening (开服) gifts claimed so far and the day of the last.
        /// </summary>
        public int LoginGiftDays;
        public DateTime LoginGiftDate;
        public int ServerGiftDays;
        public DateTime ServerGiftDate;

        /// <summary>
        /// The level whose growth gift comes next, and the map whose boss gift comes next.
        /// </summary>
        public int NextGrade = 10;
        public int NextBossId = 1;

        /// <summary>
        /// Days left of a monthly card (0 = none); nothing on this server sells one.
        /// </summary>
        public int MonthCardDays;

        public readonly HashSet<int> VipGiftsGot = new HashSet<int>();
        public bool InviteGiftGot;

        private static Item Named(Item item, string name)
        {
            item.Name = name;
            return item;
        }

        /// <summary>
        /// Today's vitality record (活跃度) and its day.
        /// </summary>
        public VitalityGift Vitality;
        public DateTime VitalityDate;
    }

    public partial class GameConfig
    {
        private Dictionary<int, XElement> _loginGifts;
        private Dictionary<int, int> _vipPayNeed;
        private Dictionary<int, XElement> _vipGifts;

        private void LoadGiftTables(string dataDir)
        {
            if (_loginGifts != null)
            {
                return;
            }
            var root = XElement.Parse(File.ReadAllText(Path.Combine(dataDir, "config.xml")));
            _vipPayNeed = root.Element("vipinfos").Elements("vipinfo")
                .ToDictionary(e => int.Parse(e.Attribute("level").Value), e => int.Parse(e.Attribute("payneed").Value));
            _vipGifts = root.Element("vipGifts").Elements("vipGift").ToDictionary(e => int.Parse(e.Attribute("viplevel").Value));
            _loginGifts = root.Element("LoginGifts").Elements("LoginGift").ToDictionary(e => int.Parse(e.Attribute("index").Value));
        }

        /// <summary>
        /// The online gift of a tier (1-10): config.xml's LoginGift, as the client shows it.
        /// </summary>
        public XElement LoginGift(string dataDir, int index)
        {
            LoadGiftTables(dataDir);
            XElement gift;
            return _loginGifts.TryGetValue(index, out gift) ? gift : null;
        }

        /// <summary>
        /// The total paid that a VIP level needs (vipinfo payneed); the top level for any above.
        /// </summary>
        public int VipPayNeed(string dataDir, int level)
        {
            LoadGiftTables(dataDir);
            return _vipPayNeed[Math.Min(level, _vipPayNeed.Keys.Max())];
        }

        public int TopVip(string dataDir)
        {
            LoadGiftTables(dataDir);
            return _vipPayNeed.Keys.Max();
        }

        /// <summary>
        /// The VIP level gift (vipGift: 银两, one gem of Gemlevel, 强化玄晶 and 菩提果), null for
        /// a level without one.
        /// </summary>
        public XElement VipGift(string dataDir, int level)
        {
            LoadGiftTables(dataDir);
            XElement gift;
            return _vipGifts.TryGetValue(level, out gift) ? gift : null;
        }
    }

    public static partial class Rules
    {
        /// <summary>
        /// The vitality tasks in VitalityGiftPop's order: times to do and the activity each gives
        /// once done; and its five gift boxes.
        /// </summary>
        public static readonly int[] VitalityTaskCounts = { 1, 1, 1, 3, 3, 5, 3, 1, 5, 1, 1, 1, 1, 1 };
        public static readonly int[] VitalityTaskPoints = { 10, 10, 10, 20, 10, 10, 10, 10, 20, 10, 5, 10, 10, 5 };
        public static readonly int[] VitalityBoxes = { 10, 30, 60, 100, 150 };

        /// <summary>
        /// The recharge packs (RechargePop's grid): the monthly card first, then 元宝 packs of 10
        /// 元宝 a yuan.
        /// </summary>
        public static List<ConfPayVO> PayItems()
        {
            var items = new List<ConfPayVO> { new ConfPayVO { Id = 1, Name = "月卡", Money = 300, RMB = 30, Flag = 1 } };
            var rmbs = new[] { 6, 30, 98, 198, 328, 648 };
            for (var i = 0; i < rmbs.Length; i++)
            {
                items.Add(new ConfPayVO { Id = i + 2, Name = rmbs[i] * 10 + "元宝", Money = rmbs[i] * 10, RMB = rmbs[i], Flag = 0 });
            }
            return items;
        }

        /// <summary>
        /// Gives rewards (元宝, 银两, items, equips) to the character and builds the GetItemRP
        /// (323, amounts gained) that tells the client the same.
        /// </summary>
        public static GetItemRP Grant(Client client, IEnumerable<MessageReward> rewards, bool show)
        {
            var rp = new GetItemRP { Type = 1, Items = new List<Item>(), Equips = new List<ESlot>(), show = show };
            foreach (var reward in rewards)
            {
                if (reward.Type == 0 && reward.Name == "元宝")
                {
                    rp.Money += reward.Count;
                }
                else if (reward.Type == 0)
                {
                    rp.Gold += reward.Count;
                }
                else if (reward.Type == 1)
                {
                    Item held;
                    if (client.Items.TryGetValue(reward.Id, out held))
                    {
                        held.Count += reward.Count;
                    }
                    else
                    {
                        client.Items[reward.Id] = Named(BagItem(reward.Id, reward.Count), reward.Name);
                    }
                    rp.Items.Add(Named(BagItem(reward.Id, reward.Count), reward.Name));
                }
                else
                {
                    var slot = ToBag(client, reward.EquipReward);
                    if (slot != null)
                    {
                        rp.Equips.Add(slot);
                    }
                }
            }
            client.Money += rp.Money;
            client.Gold += rp.Gold;
            return rp;
        }

        private static Item Named(Item item, string name)
        {
            item.Name = name;
            return item;
        }

        /// <summary>
        /// Today's vitality record: a new day starts from the day's login.
        /// </summary>
        public static VitalityGift TodaysVitality(Account account)
        {
            if (account.Vitality == null || account.VitalityDate != DateTime.Today)
            {
                account.Vitality = new VitalityGift { LoginCount = 1 };
                account.VitalityDate = DateTime.Today;
            }
            var v = account.Vitality;
            int[] counts = { v.LoginCount, v.GangSignCount, v.QuickCombatCount, v.BossCount, v.ForgeCount, v.ReinforceCount, v.RecastCount, v.YaoyaoCount, v.PvpCount, v.MarketCount, v.ChatCount, v.InsertCount, v.ReforgeCount, v.RecruitCount };
            v.Vitality = counts.Select((c, i) => c >= VitalityTaskCounts[i] ? VitalityTaskPoints[i] : 0).Sum();
            return v;
        }
    }
}
