using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Game.Prototype;
using ServerStub;
using Tests.Support;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>Level-20 characters with 1000 元宝 and 100000 银两.</summary>
    public class PvpMarketFixture : ServerFixture
    {
        protected override void Configure(Settings s)
        {
            s.StartLevel = 20;
            s.StartMoney = 1000;
            s.StartGold = 100000;
        }
    }

    /// <summary>
    /// jobs.md §F and §G (47-58): the arena and the market, each from the home screen as a person
    /// plays it.
    /// </summary>
    public class PvpMarketTests : IClassFixture<PvpMarketFixture>
    {
        private const string Market = "UI Root/market/";
        private const string Pvp = "UI Root/pvp/";
        private readonly PvpMarketFixture _server;

        public PvpMarketTests(PvpMarketFixture server)
        {
            _server = server;
        }

        private Client ClientOf(string name)
        {
            lock (_server.World.Lock)
            {
                return _server.World.Find(name).Client;
            }
        }

        /// <summary>
        /// A player logged in to the character with the feature guides (skill, PVP…) already seen
        /// on this device, as PlayerPrefs keeps them: else one starts on its own 10 s after the
        /// login and takes over the screen.
        /// </summary>
        private PlayerSession LoggedIn(string name)
        {
            var count = (int)typeof(PlayerSession).GetField("_count", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var dir = Path.Combine(Path.GetTempPath(), "player-" + Process.GetCurrentProcess().Id + "-" + (count + 1));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "playerprefs.txt"), Uri.EscapeDataString(name + "Guide") + "\tstring\t"
                + Uri.EscapeDataString("#QuickCombat##Market##Skill##Pvp##Mercenary#") + "\n");
            return _server.LoggedIn(name);
        }

        /// <summary>
        /// Clicks once the screen takes input: while a request waits for its reply (the
        /// background fights too) the game lets no click through.
        /// </summary>
        private static void Tap(PlayerSession p, string path)
        {
            var sw = Stopwatch.StartNew();
            while (true)
            {
                var output = p.Do("click " + path);
                if (!output.Any(l => l.Contains("event mask")) || sw.Elapsed.TotalSeconds > 15)
                {
                    Assert.DoesNotContain(output, l => l.StartsWith("? "));
                    return;
                }
                p.Wait(0.2);
            }
        }

        /// <summary>Taps the parent of the object showing the text (a button's label or sprite).</summary>
        private static void TapOn(PlayerSession p, string text)
        {
            var path = p.PathOf(text);
            Tap(p, path.Substring(0, path.LastIndexOf('/')));
        }

        /// <summary>Lets frames run until the object at the path shows the label text.</summary>
        private static void Shows(PlayerSession p, string path, string label)
        {
            var sw = Stopwatch.StartNew();
            while (!p.Find(path).Any(l => l.Contains("label=\"" + label + "\"")))
            {
                Assert.True(sw.Elapsed.TotalSeconds < 15, path + " never showed " + label + ": " + string.Join("\n", p.Find(path)));
                p.Wait(0.2);
            }
        }

        private static int Number(PlayerSession p, string path)
        {
            var line = p.WaitFor(path);
            var i = line.IndexOf("label=\"") + 7;
            return int.Parse(line.Substring(i, line.IndexOf('"', i) - i));
        }

        /// <summary>
        /// Lets frames run until the 银两 label has changed by the amount: the fights going on
        /// meanwhile may add a little more.
        /// </summary>
        private static void GoldChanges(PlayerSession p, int before, int by)
        {
            var sw = Stopwatch.StartNew();
            int now;
            while ((now = Number(p, Market + "Go#1")) - before < by || now - before > by + 2000)
            {
                Assert.True(sw.Elapsed.TotalSeconds < 15, "银两 went from " + before + " to " + now);
                p.Wait(0.2);
            }
        }

        /// <summary>Waits for the MessagePop showing the text and presses its confirm button.</summary>
        private static void Confirm(PlayerSession p, string text)
        {
            p.WaitFor(text);
            var ok = p.Find("sprite=label25").Select(l => l.Split('\t')[0].Trim()).First(l => l.StartsWith("UI Root/message/"));
            Tap(p, ok.Substring(0, ok.LastIndexOf('/')));
        }

        /// <summary>Waits for the ConfirmPop showing the text and presses OK.</summary>
        private static void ConfirmBox(PlayerSession p, string text)
        {
            p.WaitFor(text);
            Tap(p, p.PathOf("UI Root/ConfirmPop/introbox/bgborder/ok"));
        }

        [Fact]
        public void BuyOneBlackMarketItemThenTheWholeBatchThenRefresh()
        {
            _server.MakeCharacter("market01");
            using (var p = LoggedIn("market01"))
            {
                Tap(p, "UI Root/bottomBar/b6");
                TapOn(p, "sprite=market_heishi");
                // The 强化玄晶 card: 10 for 20 元宝.
                var card = p.PathOf("label=\"强化玄晶\"");
                card = card.Substring(0, card.LastIndexOf('/'));
                Tap(p, card + "/b#3");
                Confirm(p, "是否花费20元宝购买该商品");
                p.WaitFor("获得了强化玄晶*10");
                Assert.Empty(p.Find(card + "/b#3"));
                Shows(p, Market + "Go#0", "980");
                Assert.Equal(10, ClientOf("market01").Items[17].Count);

                // The rest: two equips for 银两 (one at 80%) and three items for 元宝.
                var gold = Number(p, Market + "Go#1");
                TapOn(p, "sprite=label102");
                Confirm(p, "是否花费165元宝36000银两购买该批商品");
                Shows(p, Market + "Go#0", "835");
                GoldChanges(p, gold, -36000);
                Assert.Empty(p.Find("sprite=icon200"));
                var client = ClientOf("market01");
                Assert.Empty(client.MarketItems);
                Assert.Equal(48, client.FreeESlots.Count);

                TapOn(p, "sprite=label91");
                Confirm(p, "是否花费50元宝刷新集市商品，今日剩余刷新次数20");
                Shows(p, Market + "Go#0", "785");
                Assert.Equal(6, p.Find("sprite=icon200").Count);
                TapOn(p, "sprite=label91");
                Confirm(p, "是否花费100元宝刷新集市商品，今日剩余刷新次数19");
                Shows(p, Market + "Go#0", "685");
                Assert.Equal(2, ClientOf("market01").Self.Buy1Refresh);
            }
        }

        [Fact]
        public void ExchangeHonorAndPopularityItemsAndShakeTheMoneyTree()
        {
            var client = _server.MakeCharacter("market02").Client;
            client.Self.Hornor = 100;
            client.Self.Popularity = 300;
            client.Self.ReforgeValue = 500;
            using (var p = LoggedIn("market02"))
            {
                Tap(p, "UI Root/bottomBar/b6");
                TapOn(p, "sprite=market_rongyu");
                Shows(p, Market + "2/l#1", "100");
                // The 1级宝石 card: 15 honor, exchanged at once.
                var card = p.Find("label=\"1级宝石\"").Select(l => l.Split('\t')[0].Trim()).First(l => l.StartsWith(Market + "2/"));
                card = card.Substring(0, card.LastIndexOf('/'));
                Tap(p, card + "/b#4");
                p.WaitFor("获得了1级宝石*1");
                Shows(p, Market + "2/l#1", "85");
                Assert.Empty(p.Find(card + "/b#4"));
                Assert.Equal(5, p.Find("sprite=PHB_dh").Count(l => l.StartsWith(Market + "2/")));

                Tap(p, Market + "2/HonourRefreshBuy");
                ConfirmBox(p, "刷新荣誉商店需要10荣誉,确定继续?");
                Shows(p, Market + "2/l#1", "75");
                Assert.Equal(6, p.Find("sprite=PHB_dh").Count(l => l.StartsWith(Market + "2/")));
                Tap(p, Market + "2/HonourRefreshBuy");
                p.WaitFor("刷新荣誉商店需要20荣誉,确定继续?");
                Tap(p, "UI Root/ConfirmPop/introbox/bgborder/cancel");
                Assert.Equal(1, ClientOf("market02").Items[1].Count);

                // The popularity shop loads on its first opening.
                TapOn(p, "sprite=market_shengwang");
                Tap(p, p.PathOf(Market + "3/listpanel/item1/border/getbg"));
                ConfirmBox(p, "是否消耗100点熔炼值和50点声望兑换该物品");
                p.WaitFor("获得了强化玄晶*10");
                Shows(p, Market + "3/PopularityValue", "250");
                Shows(p, Market + "3/ReforceValue", "400");

                // Money tree: one free shake (cost 0), then five for 20 元宝 each.
                TapOn(p, "sprite=market_yaoqianshu");
                Shows(p, Market + "4/bgboder/ttYQS", "6");
                Shows(p, Market + "4/bgboder/Go#2", "0");
                var gold = Number(p, Market + "Go#1");
                Tap(p, Market + "4/bgboder/b");
                p.WaitFor("获得银两 100000");
                GoldChanges(p, gold, 100000);
                Shows(p, Market + "4/bgboder/ttYQS", "5");
                Shows(p, Market + "4/bgboder/Go#2", "20");
                // A paid shake asks first; ticking "本次登陆不再提示" stops the asking.
                Tap(p, Market + "4/bgboder/b");
                p.WaitFor("是否消耗20元宝摇一摇，您还可以摇5次");
                Tap(p, "UI Root/message/TT/selectStateBg");
                Confirm(p, "是否消耗20元宝摇一摇");
                Shows(p, Market + "Go#0", "980");
                Tap(p, Market + "4/bgboder/b");
                Shows(p, Market + "Go#0", "960");
                Shows(p, Market + "4/bgboder/ttYQS", "3");
                GoldChanges(p, gold, 300000);
                Assert.Equal(2, ClientOf("market02").Self.YaoYaoCount);
            }
        }

        private T Server<T>(Func<T> read)
        {
            lock (_server.World.Lock)
            {
                return read();
            }
        }

        /// <summary>Waits (up to a minute: the fight goes after the one playing) for the server's state.</summary>
        private void Until(Func<bool> done)
        {
            var sw = Stopwatch.StartNew();
            while (!Server(done))
            {
                Assert.True(sw.Elapsed.TotalSeconds < 60, "the server state never changed");
                System.Threading.Thread.Sleep(200);
            }
        }

        /// <summary>A character ranked above the ones made later, at level 1.</summary>
        private void Rival(string name)
        {
            var account = _server.MakeCharacter(name, 2);
            lock (_server.World.Lock)
            {
                account.Client.Self.Level = 1;
                Rules.UpdatePlayer(account.Client.Self, account.Client);
            }
        }

        [Fact]
        public void OpenTheArenaChangeOpponentsTopTwentyBuyAChallengeAndWinOne()
        {
            var rivals = new[] { "rival01", "rival02", "rival03", "rival04" };
            foreach (var rival in rivals)
            {
                Rival(rival);
            }
            var me = _server.MakeCharacter("arena01");
            var rank = me.PvpRank;
            using (var p = LoggedIn("arena01"))
            {
                Tap(p, p.PathOf("sprite=icon95"));
                Shows(p, Pvp + "p1/l#1", "10");
                Shows(p, Pvp + "self/rank", rank.ToString());
                Shows(p, Pvp + "self/name", "arena01");
                var names = Enumerable.Range(0, 3).Select(i => p.WaitFor(Pvp + "p1/opp#" + i + "/nameSv/name")).ToList();
                Assert.All(names, l => Assert.Contains(l.Split('"')[1], rivals));

                // Another three; the button is covered while its 5 s fill runs out.
                Tap(p, Pvp + "p1/zd/b2#2");
                p.WaitFor(Pvp + "p1/zd/cd\t*");
                Assert.Equal(3, p.Find("sprite=icon112").Count);

                TapOn(p, "sprite=label83");
                p.WaitFor("竞技场前20名英雄：");
                var count = Server(() => _server.World.Characters().Count);
                Assert.Equal(Math.Min(20, count), p.Find("nameSv").Count(l => l.StartsWith(Pvp + "p2/")));
                Assert.Empty(p.Find("sprite=label21"));
                TapOn(p, "sprite=label84");

                Tap(p, Pvp + "p1/zd/b2#1");
                Confirm(p, "增加挑战次数将消耗50元宝，确定继续？");
                Shows(p, Pvp + "p1/l#1", "11");
                Assert.Equal(950, Server(() => me.Client.Money));

                // The best-ranked of the three: beaten at level 1, it gives its rank up.
                var target = _server.World.Find(p.WaitFor(Pvp + "p1/opp#0/nameSv/name").Split('"')[1]);
                var targetRank = Server(() => target.PvpRank);
                Tap(p, Pvp + "p1/opp#0/cha");
                p.WaitFor("下一关将进行比武");
                Until(() => me.Client.Self.PvpCount == 9);
                Assert.Equal(targetRank, Server(() => me.PvpRank));
                Assert.Equal(rank, Server(() => target.PvpRank));
                p.WaitFor("战斗胜利");
                Tap(p, "UI Root/bottomBar/b1");
                Tap(p, p.PathOf("sprite=icon95"));
                Shows(p, Pvp + "self/rank", targetRank.ToString());
                Shows(p, Pvp + "p1/l#1", "10");
            }
        }

        [Fact]
        public void BelowLevelTenTheArenaIsClosedAndAnEmptyMoneyTreeOffersVip()
        {
            var self = _server.MakeCharacter("limit01").Client.Self;
            self.Level = 5;
            self.YaoYaoFree = 0;
            self.YaoYaoCount = 5;
            using (var p = LoggedIn("limit01"))
            {
                Tap(p, p.PathOf("sprite=icon95"));
                p.WaitFor("label=\"比武10级开放\"");
                Assert.Empty(p.Find("sprite=pvp"));

                Tap(p, "UI Root/bottomBar/b6");
                TapOn(p, "sprite=market_yaoqianshu");
                Shows(p, Market + "4/bgboder/ttYQS", "0");
                Tap(p, Market + "4/bgboder/b");
                Confirm(p, "摇钱树次数已用完，是否提升VIP等级提升摇钱树次数？");
                p.WaitFor("UI Root/rechargePop");
                Assert.Equal(5, ClientOf("limit01").Self.YaoYaoCount);
            }
        }

        [Fact]
        public void NoChallengesLeftBagFullRefreshesUsedUpAndTheMoneyTreeBareAtVipFifteen()
        {
            Rival("rival05");
            var client = _server.MakeCharacter("limit02").Client;
            client.Self.PvpCount = 0;
            client.Self.Buy1Refresh = 20;
            client.Self.VipLevel = 15;
            client.Self.YaoYaoFree = 0;
            client.Self.YaoYaoCount = 140;
            while (client.FreeESlots.Count > 0)
            {
                Rules.ToBag(client, Rules.NewEquip(EQUIP_TYPE.RING, client.Self.Career, 1, 0));
            }
            using (var p = LoggedIn("limit02"))
            {
                Tap(p, p.PathOf("sprite=icon95"));
                Shows(p, Pvp + "p1/l#1", "0");
                Tap(p, Pvp + "p1/opp#0/cha");
                p.WaitFor("label=\"挑战次数已用尽\"");
                Assert.Empty(p.Find("下一关将进行比武"));

                // The first two 黑市 cards are equips.
                Tap(p, "UI Root/bottomBar/b6");
                Tap(p, Market + "1/Go#0/b#3");
                p.WaitFor("label=\"背包空间不足\"");
                Assert.Empty(p.Find("UI Root/message/content"));

                TapOn(p, "sprite=label91");
                Confirm(p, "今日剩余刷新次数0");
                p.WaitFor("label=\"刷新次数用尽\"");

                TapOn(p, "sprite=market_yaoqianshu");
                Tap(p, Market + "4/bgboder/b");
                p.WaitFor("label=\"摇钱树次数已用完\"");
                Assert.Empty(p.Find("UI Root/message/content"));
                var after = ClientOf("limit02");
                Assert.Equal(20, after.Self.Buy1Refresh);
                Assert.Equal(6, after.MarketItems.Count);
                Assert.Equal(0, after.Self.PvpCount);
            }
        }
    }
}
