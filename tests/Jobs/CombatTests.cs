/*
 * End-to-end tests that drive the combat screens through the game's UI tree, clicking element
 * paths and waiting for on-screen text, then check the server-side account. Each test follows the
 * same order: it creates a character with the shared fixture, changes that account's fields, and
 * only then opens a logged-in session, so the login reads the changed state. The fixture is one
 * server shared by the whole class, so the world persists between tests and each test uses its own
 * account name. Assertions read live account objects that the server keeps changing while fights
 * run.
 */
using System;
using System.Linq;
using Assets.Game.Prototype;
using ServerStub;
using Tests.Support;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// Server settings for every test in this class; Configure runs before any character is made.
    /// </summary>
    public class CombatFixture : ServerFixture
    {
        protected override void Configure(Settings settings)
        {
            // Below level 5, so that no skill guide takes the screen after a fight's 331.
            settings.StartLevel = 1;
            // The first test waits up to 40 seconds for an equipment drop, so its timing depends
            // on this drop setting.
            settings.DropEvery = 2;
        }
    }

    /// <summary>
    /// Auto combat and its statistics, changing map,
    /// map bosses (fight, ticket, sweep, bought attempts), quick and offline combat, and chat.
    /// </summary>
    public class CombatTests : IClassFixture<CombatFixture>
    {
        private const string Battle = "UI Root/battle/";
        /// <summary>
        /// These three buttons share the name b2 and differ only by the #index suffix, which picks
        /// among same-named siblings.
        /// </summary>
        private const string MapBtn = Battle + "z4/b2#0";
        private const string QuickCombatBtn = Battle + "z4/b2#1";
        private const string ChatBtn = Battle + "z4/b2#2";
        private const string Map = "UI Root/map/";
        /// <summary>
        /// Shared by every test in the class, so accounts made by one test stay in the world for
        /// the others.
        /// </summary>
        private readonly CombatFixture _server;

        public CombatTests(CombatFixture server)
        {
            _server = server;
        }

        [Fact]
        public void AutoCombatWinsSilverExperienceAndEquipsAndTheStatisticsShowThem()
        {
            var account = _server.MakeCharacter("combat01");
            var gold = account.Client.Gold;
            using (var p = _server.LoggedIn("combat01"))
            {
                p.Click("UI Root/bottomBar/b3");
                p.WaitFor("新手村山贼");
                p.WaitFor("获得装备", 40);
                // The server keeps fighting while the test reads the account, so the reads hold
                // the world lock to see consistent values.
                lock (_server.World.Lock)
                {
                    Assert.True(account.Wins >= 1);
                    Assert.True(account.Client.Gold > gold);
                    Assert.True(account.Client.Self.Exp > 0 || account.Client.Self.Level > 1);
                    // The first win's drop is a weapon.
                    Assert.Contains(account.Client.AllESlots.Values, s => s.HId == string.Empty && s.Equip.Eid > 0 && s.Equip.Type == EQUIP_TYPE.MAIN_HAND);
                }
                // Opens the statistics panel; a 100% win rate holds only if every fight so far was
                // won.
                p.ClickOn("sprite=icon52");
                p.WaitFor("平均银两：");
                p.WaitFor("胜率：100%");
                // Until polls the lambda, so NextExp is read again each time and still matches
                // after the account levels up.
                p.Until(() => p.Find("升级还需经验：" + account.Client.Self.NextExp).Count > 0);
                // Fails the test if the client session logged any error during the whole flow.
                Assert.Empty(account.Session.Errors);
            }
        }

        [Fact]
        public void ChangingMapAsksFirstThenMovesTheMarkerAndTheMapName()
        {
            var account = _server.MakeCharacter("combat02");
            // TopMap 3 unlocks the third row; Map 2 makes both m#2 (map 3) and m#0 (map 1) a
            // change, since the map rows are 0-based and map numbers are 1-based.
            account.Client.TopMap = 3;
            account.Client.Map = 2;
            using (var p = _server.LoggedIn("combat02"))
            {
                p.Click("UI Root/bottomBar/b3");
                p.Click(MapBtn);
                p.WaitFor("世界地图");
                p.Click(Map + "sv/m#2/bg");
                p.WaitFor("确定切换地图吗?");
                // Confirms the dialog; a second click on the battle button brings back the screen
                // that shows the map name.
                p.ClickOn("sprite=label25", true);
                p.Click("UI Root/bottomBar/b3");
                p.WaitFor("label=\"华山脚下\"");
                Assert.Equal(3, account.Client.Map);

                p.Click(MapBtn);
                p.Click(Map + "sv/m#0/bg");
                // Choosing a map below the current one gives this lower-income warning instead of
                // the plain confirmation.
                p.WaitFor("切换到当前地图，挂机收益将会降低，是否切换?");
                p.ClickOn("sprite=label25", true);
                p.Click("UI Root/bottomBar/b3");
                p.WaitFor("label=\"新手村\"");
                Assert.Equal(1, account.Client.Map);
            }
        }

        [Fact]
        public void BeatingTheMapBossOpensTheNextMap()
        {
            var account = _server.MakeCharacter("combat03");
            // Gives the character a stronger main-hand weapon so the first map's boss can be
            // beaten within the waits below.
            account.Client.Self.ESlots[EQUIP_TYPE.MAIN_HAND].Equip = Rules.NewEquip(EQUIP_TYPE.MAIN_HAND, 1, 40, 4);
            using (var p = _server.LoggedIn("combat03"))
            {
                p.Click("UI Root/bottomBar/b3");
                p.Click(MapBtn);
                // b#1 on row 0 is the first map's boss challenge; the fight itself plays on the
                // battle screen.
                p.Click(Map + "sv/m#0/b#1");
                p.Click("UI Root/bottomBar/b3");
                p.WaitFor("下一关将挑战BOSS");
                p.WaitFor("新手村首领", 30);
                p.WaitFor("label=\"洛阳城\"", 30);
                // A win unlocks map 2 and moves the character there; it also uses one of the day's
                // boss attempts and pays at least one stone.
                Assert.Equal(2, account.Client.TopMap);
                Assert.Equal(2, account.Client.Map);
                Assert.Equal(Rules.DayBossCount - 1, account.Client.Self.BossCount);
                Assert.True(Rules.ItemCount(account.Client, Rules.StoneId) > 0);
                p.Click(MapBtn);
                p.WaitFor(Map + "challenge\tlabel=\"2\"");
                p.WaitFor(Map + "sv/m#1/name");
            }
        }

        [Fact]
        public void WithNoAttemptsLeftTheBossButtonOffersTheTicket()
        {
            var account = _server.MakeCharacter("combat04");
            // With no attempts left and exactly 50 yuanbao, the purchase below must leave Money at
            // 0.
            account.Client.Self.BossCount = 0;
            account.Client.Money = 50;
            using (var p = _server.LoggedIn("combat04"))
            {
                // The ticket is one of the market's 黑市 goods.
                p.Click("UI Root/bottomBar/b6");
                var card = p.PathOf("label=\"首领挑战券\"");
                // Removes the label's last path segment to get its goods card, then appends b#3,
                // that card's buy button.
                p.Click(card.Substring(0, card.LastIndexOf('/')) + "/b#3");
                p.Confirm("是否花费50元宝购买该商品");
                p.WaitFor("获得了首领挑战券*1");
                p.Click("UI Root/bottomBar/b3");
                p.Click(MapBtn);
                p.Click(Map + "sv/m#0/b#1");
                // With zero attempts, the boss button offers the owned ticket instead of starting
                // a fight.
                p.WaitFor("当前拥有1");
                p.ClickOn("sprite=label134", true);
                p.WaitFor("挑战首领次数加1");
                p.WaitFor(Map + "challenge\tlabel=\"1\"");
                Assert.Equal(1, account.Client.Self.BossCount);
                Assert.Equal(0, Rules.ItemCount(account.Client, Handlers.BossTicketId));
                Assert.Equal(0, account.Client.Money);
            }
        }

        [Fact]
        public void AVipSweepsABossBelowTheTopMap()
        {
            var account = _server.MakeCharacter("combat05");
            // The character stands on map 2, so map 1 (row m#0) lies below the top map; VIP level
            // 1 makes its sweep button b#2 usable.
            account.Client.TopMap = 2;
            account.Client.Map = 2;
            account.Client.Self.VipLevel = 1;
            var gold = account.Client.Gold;
            using (var p = _server.LoggedIn("combat05"))
            {
                p.Click("UI Root/bottomBar/b3");
                p.Click(MapBtn);
                p.Click(Map + "sv/m#0/b#2");
                p.WaitFor("扫荡首领");
                p.WaitFor("获得银两+");
                // A sweep uses a boss attempt just like a fight and pays silver at once.
                Assert.Equal(Rules.DayBossCount - 1, account.Client.Self.BossCount);
                Assert.True(account.Client.Gold > gold);
                p.ClickOn("sprite=label25", true);
                p.Click("UI Root/bottomBar/b1");
                // Between two fights (the server pays a fight at once, the screen after its
                // playback) the home screen's silver is the server's, the sweep's included.
                p.Until(() => p.Find("label=\"" + account.Client.Gold + "\"").Count > 0);
            }
        }

        [Fact]
        public void BossAttemptsAreBoughtWithYuanbaoUpToTheVipZeroLimit()
        {
            var account = _server.MakeCharacter("combat11");
            // Each bought attempt costs 50, so 100 yuanbao pays for two; the second click must
            // still be refused at VIP 0.
            account.Client.Money = 100;
            using (var p = _server.LoggedIn("combat11"))
            {
                p.Click("UI Root/bottomBar/b3");
                p.Click(MapBtn);
                p.Click(Map + "b#6");
                p.WaitFor("增加挑战次数,将消耗50元宝,确定继续?");
                p.ClickOn("sprite=label25", true);
                p.WaitFor("挑战首领次数加1");
                // A bought attempt is added to the full daily count, so the label reads
                // DayBossCount + 1.
                p.WaitFor(Map + "challenge\tlabel=\"" + (Rules.DayBossCount + 1) + "\"");
                Assert.Equal(50, account.Client.Money);
                Assert.Equal(1, account.Client.Self.BossCountBuy);

                p.Click(Map + "b#6");
                // The one VIP-0 purchase is used up, so the game suggests raising the VIP level
                // instead of asking to pay.
                p.WaitFor("是否提升VIP等级提升购买次数");
            }
        }

        [Fact]
        public void QuickCombatCostsYuanbaoAndReportsTwoHoursOfFights()
        {
            var account = _server.MakeCharacter("combat06");
            // Quick combat costs 30 here: 40 yuanbao goes down to 10, as asserted below.
            account.Client.Money = 40;
            using (var p = _server.LoggedIn("combat06"))
            {
                // The notice read once, a report is no longer taken for the login's.
                p.ClickOn("sprite=icon102");
                p.Click(p.PathOf("UI Root/Notice/Closed"));
                p.Click("UI Root/bottomBar/b3");
                p.Click(QuickCombatBtn);
                p.WaitFor("快速战斗");
                p.ClickOn("sprite=label25", true);
                p.WaitFor("快速战斗报告");
                p.WaitFor("2小时");
                Assert.Equal(10, account.Client.Money);
                Assert.Equal(1, account.Client.Self.QuickBattleCount);
                Assert.True(account.Client.Self.Level > 1);
            }
        }

        [Fact]
        public void QuickCombatWithoutYuanbaoIsRefused()
        {
            var account = _server.MakeCharacter("combat07");
            // VIP 1 but Money left at the fixture's default, which this test expects to be too
            // little to pay.
            account.Client.Self.VipLevel = 1;
            using (var p = _server.LoggedIn("combat07"))
            {
                p.Click("UI Root/bottomBar/b3");
                p.Click(QuickCombatBtn);
                p.ClickOn("sprite=label25", true);
                p.WaitFor("元宝不足");
                Assert.Equal(0, account.Client.Self.QuickBattleCount);
            }
        }

        [Fact]
        public void AfterTimeAwayTheLoginBringsTheOfflineCombat()
        {
            var account = _server.MakeCharacter("combat08");
            // A last fight one hour ago makes the login run offline combat for the time away.
            account.LastFight = DateTime.Now.AddHours(-1);
            var gold = account.Client.Gold;
            using (var p = _server.LoggedIn("combat08"))
            {
                p.WaitFor("欢迎来到江湖");
                Assert.Contains("收到快速战斗报告", p.Log);
                Assert.True(account.Client.Gold > gold);
                Assert.True(account.Client.Self.Level > 1);
                Assert.Contains(account.Client.AllESlots.Values, s => s.HId == string.Empty && s.Equip.Eid > 0);
                // After the offline combat is paid, LastFight is moved up to about now.
                Assert.True(account.LastFight > DateTime.Now.AddMinutes(-1));
            }
        }

        [Fact]
        public void ChatReachesEveryoneOnlineMaskedAndAClosedChatSaysSo()
        {
            var closed = _server.MakeCharacter("combat09");
            // Chat = 1 closes chat for combat09: it still receives messages but cannot send.
            closed.Client.Chat = 1;
            _server.MakeCharacter("combat10");
            using (var reader = _server.LoggedIn("combat09"))
            using (var writer = _server.LoggedIn("combat10"))
            {
                // Both players open the chat panel from the battle screen before anything is sent.
                foreach (var p in new[] { reader, writer })
                {
                    p.Click("UI Root/bottomBar/b3");
                    p.Click(ChatBtn);
                }
                // The last two characters of this message are masked, so every online player sees
                // them as **.
                writer.Type(Battle + "z3/chat/b#0/b", "大家好傻逼");
                writer.Click(Battle + "z3/chat/b#1");
                writer.WaitFor("combat10: 大家好**");
                reader.WaitFor("combat10: 大家好**");

                reader.Type(Battle + "z3/chat/b#0/b", "你好");
                reader.Click(Battle + "z3/chat/b#1");
                // The closed-chat player's send is refused with a notice instead of being
                // broadcast.
                reader.WaitFor("聊天关闭");
            }
        }
    }
}
