/*
 * Drives the arena and market screens of a running game client against a stub server, with one
 * fixture shared by every test in the class and characters starting at level 20 with 1000 元宝 and
 * 100000 银两. Each test makes its own named characters and sets server-side fields before logging
 * in, so the login reply carries them. It then clicks UI paths and waits for labels. Results are
 * checked on screen through label text parsed by Number, and on the server through the world under
 * World.Lock or _server.Read. The world is shared across tests, so ranks and character counts can
 * depend on other tests, and those checks use relative values or bounds.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Assets.Game.Prototype;
using ServerStub;
using Tests.Support;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>Level-20 characters with 1000 元宝 and 100000 银两.</summary>
    public class PvpMarketFixture : ServerFixture
    {
        /// <summary>
        /// Applied to every character the fixture makes; the price arithmetic in the tests (1000 −
        /// 20 = 980 and so on) starts from these values.
        /// </summary>
        protected override void Configure(Settings s)
        {
            s.StartLevel = 20;
            s.StartMoney = 1000;
            s.StartGold = 100000;
        }
    }

    /// <summary>
    /// The arena and the market, each from the home screen as a person
    /// plays it.
    /// </summary>
    public class PvpMarketTests : IClassFixture<PvpMarketFixture>
    {
        /// <summary>
        /// Path prefixes of the market and arena panels; most clicked paths and awaited label lines
        /// are built by appending to them.
        /// </summary>
        private const string Market = "UI Root/market/";
        private const string Pvp = "UI Root/pvp/";
        private readonly PvpMarketFixture _server;

        public PvpMarketTests(PvpMarketFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// Reads a character's server-side Client under World.Lock, the same lock Rival holds while
        /// changing a character.
        /// </summary>
        private Client ClientOf(string name)
        {
            lock (_server.World.Lock)
            {
                return _server.World.Find(name).Client;
            }
        }

        /// <summary>
        /// Waits for the line at the path and parses the text between label=" and the next quote:
        /// for UI Root/market/Go#1 with label="980" the start is just past the 7 characters of
        /// label=" and the result is 980. int.Parse throws when the label is not a plain integer.
        /// </summary>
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
            // Accepts the first reading whose change from before lies between by and by + 2000:
            // with before 100000 and by −36000 the loop ends once the label shows 64000 to 66000.
            // Any other reading keeps it polling every 0.2 s, and after 15 s the assertion fails,
            // reporting both values.
            var sw = Stopwatch.StartNew();
            int now;
            while ((now = Number(p, Market + "Go#1")) - before < by || now - before > by + 2000)
            {
                Assert.True(sw.Elapsed.TotalSeconds < 15, "银两 went from " + before + " to " + now);
                p.Wait(0.2);
            }
        }

        /// <summary>Waits for the ConfirmPop showing the text and presses OK.</summary>
        private static void ConfirmBox(PlayerSession p, string text)
        {
            // Waiting for the text first keeps the OK click from landing before this box is on
            // screen.
            p.WaitFor(text);
            p.Click(p.PathOf("UI Root/ConfirmPop/introbox/bgborder/ok"));
        }

        [Fact]
        public void BuyOneBlackMarketItemThenTheWholeBatchThenRefresh()
        {
            // 元宝 goes 1000 → 980 for one card, → 865 for the batch at 135, → 815 for the first
            // refresh at 50, → 715 for the second at 100. Each step is checked on the Go#0 label
            // before the next click.
            _server.MakeCharacter("market01");
            using (var p = _server.LoggedIn("market01"))
            {
                p.Click("UI Root/bottomBar/b6");
                p.ClickOn("sprite=market_heishi", true);
                // The 强化玄晶 card: 10 for 20 元宝.
                var card = p.PathOf("label=\"强化玄晶\"");
                // Dropping the last path segment turns the label's path into the card's; its b#3
                // is the button clicked to buy, and that button disappearing afterwards shows the
                // card sold.
                card = card.Substring(0, card.LastIndexOf('/'));
                p.Click(card + "/b#3");
                p.Confirm("是否花费20元宝购买该商品");
                p.WaitFor("获得了强化玄晶*10");
                Assert.Empty(p.Find(card + "/b#3"));
                p.WaitFor(Market + "Go#0\tlabel=\"980\"");
                Assert.Equal(10, ClientOf("market01").Items[17].Count);

                // The rest: two equips for 银两 (one at 80%) and three items for 元宝.
                var gold = Number(p, Market + "Go#1");
                p.ClickOn("sprite=label102", true);
                p.Confirm("是否花费135元宝36000银两购买该批商品");
                p.WaitFor(Market + "Go#0\tlabel=\"865\"");
                GoldChanges(p, gold, -36000);
                Assert.Empty(p.Find("sprite=icon200"));
                var client = ClientOf("market01");
                Assert.Empty(client.MarketItems);
                Assert.Equal(48, client.FreeESlots.Count);
                // While the activities run, each good bought brings a market red bag.
                Assert.Equal(6, _server.Read(() => _server.World.Find("market01").MarketRedBags));

                // The refresh price doubles from 50 to 100 while the remaining count drops from 20
                // to 19. After the first refresh the market shows six goods again (icon200), and
                // Buy1Refresh counts the two refreshes made.
                p.ClickOn("sprite=label91", true);
                p.Confirm("是否花费50元宝刷新集市商品，今日剩余刷新次数20");
                p.WaitFor(Market + "Go#0\tlabel=\"815\"");
                Assert.Equal(6, p.Find("sprite=icon200").Count);
                p.ClickOn("sprite=label91", true);
                p.Confirm("是否花费100元宝刷新集市商品，今日剩余刷新次数19");
                p.WaitFor(Market + "Go#0\tlabel=\"715\"");
                Assert.Equal(2, ClientOf("market01").Self.Buy1Refresh);
            }
        }

        [Fact]
        public void ExchangeHonorAndPopularityItemsAndShakeTheMoneyTree()
        {
            // Eight level-1 characters ranked right above: the nearest of the three opponents
            // shown is one of them.
            for (var i = 0; i < 8; i++)
            {
                Rival("honor0" + i);
            }
            var client = _server.MakeCharacter("market02").Client;
            // Set before logging in, so the popularity shop starts from 300 popularity and 500
            // melting value; the one exchange below takes 50 and 100, leaving 250 and 400.
            client.Self.Popularity = 300;
            client.Self.ReforgeValue = 500;
            using (var p = _server.LoggedIn("market02"))
            {
                // A win pays the honour of the beaten rank, which is now the player's own row's.
                p.Click(p.PathOf("sprite=icon95"));
                // Challenges the third opponent shown (opp#2) and waits, with the longer limit of
                // 40, for the honour reward line.
                p.Click(Pvp + "p1/opp#2/cha");
                var line = p.WaitFor("获得了荣誉值*", 40);
                // The honour amount is the text after '*' up to the closing quote, so a line
                // ending *15" gives 15. The server's Hornor must equal it exactly.
                var honor = int.Parse(line.Substring(line.IndexOf('*') + 1).Split('"')[0]);
                Assert.Equal(honor, _server.Read(() => client.Self.Hornor));
                // Going home and reopening the arena redraws it, so the bonus label reflects the
                // rank just won.
                p.Click("UI Root/bottomBar/b1");
                p.Click(p.PathOf("sprite=icon95"));
                p.WaitFor(Pvp + "self/bonus\tlabel=\"荣誉X" + honor + "\"");

                p.Click("UI Root/bottomBar/b6");
                p.ClickOn("sprite=market_rongyu", true);
                // The 1级宝石 card: 15 honor, exchanged at once.
                var card = p.Find("label=\"1级宝石\"").Select(l => l.Split('\t')[0].Trim()).First(l => l.StartsWith(Market + "2/"));
                card = card.Substring(0, card.LastIndexOf('/'));
                p.Click(card + "/b#4");
                p.WaitFor("获得了1级宝石*1");
                // Honour falls by 15 for the gem and then by 10 more for the first refresh (honor
                // − 25). The second refresh, priced 20, is cancelled, so nothing more is taken.
                p.WaitFor(Market + "2/l#1\tlabel=\"" + (honor - 15) + "\"");
                Assert.Empty(p.Find(card + "/b#4"));
                // Five exchange buttons (PHB_dh) remain after one card is used; a refresh brings
                // the count back to six.
                Assert.Equal(5, p.Find("sprite=PHB_dh").Count(l => l.StartsWith(Market + "2/")));

                p.Click(Market + "2/HonourRefreshBuy");
                ConfirmBox(p, "刷新荣誉商店需要10荣誉,确定继续?");
                p.WaitFor(Market + "2/l#1\tlabel=\"" + (honor - 25) + "\"");
                Assert.Equal(6, p.Find("sprite=PHB_dh").Count(l => l.StartsWith(Market + "2/")));
                p.Click(Market + "2/HonourRefreshBuy");
                p.WaitFor("刷新荣誉商店需要20荣誉,确定继续?");
                p.Click("UI Root/ConfirmPop/introbox/bgborder/cancel");
                Assert.Equal(1, ClientOf("market02").Items[1].Count);

                // The popularity shop loads on its first opening.
                p.ClickOn("sprite=market_shengwang", true);
                p.Click(p.PathOf(Market + "3/listpanel/item1/border/getbg"));
                ConfirmBox(p, "是否消耗100点熔炼值和50点声望兑换该物品");
                p.WaitFor("获得了强化玄晶*10");
                p.WaitFor(Market + "3/PopularityValue\tlabel=\"250\"");
                p.WaitFor(Market + "3/ReforceValue\tlabel=\"400\"");

                // Money tree: one free shake (cost 0), then five for 20 元宝 each.
                p.ClickOn("sprite=market_yaoqianshu", true);
                // ttYQS shows the shakes left and Go#2 the price of the next shake: 6 and 0 before
                // the free shake, 5 and 20 after it.
                p.WaitFor(Market + "4/bgboder/ttYQS\tlabel=\"6\"");
                p.WaitFor(Market + "4/bgboder/Go#2\tlabel=\"0\"");
                var gold = Number(p, Market + "Go#1");
                p.Click(Market + "4/bgboder/b");
                p.WaitFor("获得银两 100000");
                // Each shake adds 100000 银两; after the free shake and the two paid ones, the total
                // since gold was read is 300000.
                GoldChanges(p, gold, 100000);
                p.WaitFor(Market + "4/bgboder/ttYQS\tlabel=\"5\"");
                p.WaitFor(Market + "4/bgboder/Go#2\tlabel=\"20\"");
                // A paid shake asks first; ticking "本次登陆不再提示" stops the asking.
                p.Click(Market + "4/bgboder/b");
                p.WaitFor("是否消耗20元宝摇一摇，您还可以摇5次");
                p.Click("UI Root/message/TT/selectStateBg");
                p.Confirm("是否消耗20元宝摇一摇");
                p.WaitFor(Market + "Go#0\tlabel=\"980\"");
                // No prompt is awaited here: 元宝 drops by another 20 to 960 and the shakes left
                // fall to 3.
                p.Click(Market + "4/bgboder/b");
                p.WaitFor(Market + "Go#0\tlabel=\"960\"");
                p.WaitFor(Market + "4/bgboder/ttYQS\tlabel=\"3\"");
                GoldChanges(p, gold, 300000);
                // YaoYaoCount is 2 after the two paid shakes.
                Assert.Equal(2, ClientOf("market02").Self.YaoYaoCount);
            }
        }

        /// <summary>A character ranked above the ones made later, at level 1.</summary>
        private void Rival(string name)
        {
            // The character is made at the fixture's level 20 and then dropped to level 1 under
            // World.Lock. Rules.UpdatePlayer runs after the change, so it works from the new
            // level.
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
            // The starting rank is kept because after the win the beaten rival must hold it.
            var rank = me.PvpRank;
            using (var p = _server.LoggedIn("arena01"))
            {
                p.Click(p.PathOf("sprite=icon95"));
                // l#1 shows the challenges left: 10 at first, 11 after buying one for 50 元宝 (Money
                // 1000 → 950), and 10 again after the fight.
                p.WaitFor(Pvp + "p1/l#1\tlabel=\"10\"");
                p.WaitFor(Pvp + "self/rank\tlabel=\"" + rank + "\"");
                p.WaitFor(Pvp + "self/name\tlabel=\"arena01\"");
                // Every one of the three opponents shown must be one of the four rivals made
                // above.
                var names = Enumerable.Range(0, 3).Select(i => p.WaitFor(Pvp + "p1/opp#" + i + "/nameSv/name")).ToList();
                Assert.All(names, l => Assert.Contains(l.Split('"')[1], rivals));

                // Another three; the button is covered while its 5 s fill runs out.
                p.Click(Pvp + "p1/zd/b2#2");
                p.WaitFor(Pvp + "p1/zd/cd\t*");
                Assert.Equal(3, p.Find("sprite=icon112").Count);

                p.ClickOn("sprite=label83", true);
                p.WaitFor("竞技场前20名英雄：");
                // Other tests share the world, so the list length is compared with min(20, all
                // characters) rather than a fixed count.
                var count = _server.Read(() => _server.World.Characters().Count);
                Assert.Equal(Math.Min(20, count), p.Find("nameSv").Count(l => l.StartsWith(Pvp + "p2/")));
                Assert.Empty(p.Find("sprite=label21"));
                p.ClickOn("sprite=label84", true);

                p.Click(Pvp + "p1/zd/b2#1");
                p.Confirm("增加挑战次数将消耗50元宝，确定继续？");
                p.WaitFor(Pvp + "p1/l#1\tlabel=\"11\"");
                Assert.Equal(950, _server.Read(() => me.Client.Money));

                // The best-ranked of the three: beaten at level 1, it gives its rank up.
                var target = _server.World.Find(p.WaitFor(Pvp + "p1/opp#0/nameSv/name").Split('"')[1]);
                var targetRank = _server.Read(() => target.PvpRank);
                p.Click(Pvp + "p1/opp#0/cha");
                p.WaitFor("下一关将进行比武");
                // Ranks are compared only once the server's PvpCount has reached 9, after the
                // fight.
                _server.Until(() => me.Client.Self.PvpCount == 9);
                Assert.Equal(targetRank, _server.Read(() => me.PvpRank));
                Assert.Equal(rank, _server.Read(() => target.PvpRank));
                p.WaitFor("战斗胜利");
                // Reopening the arena from the home tab shows the swapped rank and the challenge
                // count back at 10.
                p.Click("UI Root/bottomBar/b1");
                p.Click(p.PathOf("sprite=icon95"));
                p.WaitFor(Pvp + "self/rank\tlabel=\"" + targetRank + "\"");
                p.WaitFor(Pvp + "p1/l#1\tlabel=\"10\"");
            }
        }

        [Fact]
        public void BelowLevelTenTheArenaIsClosedAndAnEmptyMoneyTreeOffersVip()
        {
            // Set before login so the client starts at level 5, with no free shake and YaoYaoCount
            // 5.
            var self = _server.MakeCharacter("limit01").Client.Self;
            self.Level = 5;
            self.YaoYaoFree = 0;
            self.YaoYaoCount = 5;
            using (var p = _server.LoggedIn("limit01"))
            {
                p.Click(p.PathOf("sprite=icon95"));
                // Below level 10 only the notice shows, and no pvp sprite appears.
                p.WaitFor("label=\"比武10级开放\"");
                Assert.Empty(p.Find("sprite=pvp"));

                p.Click("UI Root/bottomBar/b6");
                p.ClickOn("sprite=market_yaoqianshu", true);
                p.WaitFor(Market + "4/bgboder/ttYQS\tlabel=\"0\"");
                p.Click(Market + "4/bgboder/b");
                // With no shakes left, the tree offers a VIP upgrade; confirming opens the
                // recharge popup, and YaoYaoCount stays at 5.
                p.Confirm("摇钱树次数已用完，是否提升VIP等级提升摇钱树次数？");
                p.WaitFor("UI Root/rechargePop");
                Assert.Equal(5, ClientOf("limit01").Self.YaoYaoCount);
            }
        }

        [Fact]
        public void NoChallengesLeftBagFullRefreshesUsedUpAndTheMoneyTreeBareAtVipFifteen()
        {
            Rival("rival05");
            // Each refusal is set up before login: no challenges, 20 refreshes used, VIP 15 with
            // YaoYaoCount 140, and a bag with no free equip slot.
            var client = _server.MakeCharacter("limit02").Client;
            client.Self.PvpCount = 0;
            client.Self.Buy1Refresh = 20;
            client.Self.VipLevel = 15;
            client.Self.YaoYaoFree = 0;
            client.Self.YaoYaoCount = 140;
            // The loop ends only once FreeESlots is empty, so it relies on each ring placed by
            // Rules.ToBag taking a free slot.
            while (client.FreeESlots.Count > 0)
            {
                Rules.ToBag(client, Rules.NewEquip(EQUIP_TYPE.RING, client.Self.Career, 1, 0));
            }
            using (var p = _server.LoggedIn("limit02"))
            {
                p.Click(p.PathOf("sprite=icon95"));
                p.WaitFor(Pvp + "p1/l#1\tlabel=\"0\"");
                p.Click(Pvp + "p1/opp#0/cha");
                p.WaitFor("label=\"挑战次数已用尽\"");
                Assert.Empty(p.Find("下一关将进行比武"));

                // The first two 黑市 cards are equips.
                p.Click("UI Root/bottomBar/b6");
                // Go#0/b#3 is the buy button of the first 黑市 card, an equip, so the full bag
                // refuses it.
                p.Click(Market + "1/Go#0/b#3");
                p.WaitFor("label=\"背包空间不足\"");
                // Each refusal shows a floating label, and no message box content appears.
                Assert.Empty(p.Find("UI Root/message/content"));

                p.ClickOn("sprite=label91", true);
                p.Confirm("今日剩余刷新次数0");
                p.WaitFor("label=\"刷新次数用尽\"");

                p.ClickOn("sprite=market_yaoqianshu", true);
                p.Click(Market + "4/bgboder/b");
                p.WaitFor("label=\"摇钱树次数已用完\"");
                Assert.Empty(p.Find("UI Root/message/content"));
                // None of the refusals changes the server: refreshes stay at 20, six market goods
                // remain, and challenges stay at 0.
                var after = ClientOf("limit02");
                Assert.Equal(20, after.Self.Buy1Refresh);
                Assert.Equal(6, after.MarketItems.Count);
                Assert.Equal(0, after.Self.PvpCount);
            }
        }
    }
}
