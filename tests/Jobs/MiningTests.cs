using System.Linq;
using ServerStub;
using Tests.Support;
using Xunit;

namespace Tests.Jobs
{
    public class MiningFixture : ServerFixture
    {
        protected override void Configure(Settings settings)
        {
            settings.StartLevel = 30;
            settings.StartMoney = 1000;
            settings.DigTick = 3;
            settings.ChestDigs = 1;
        }
    }

    /// <summary>
    /// 九州宝地, from the home screen's JZ button, as a person plays it; the dig
    /// tick is shortened to 3 s (the client's own 180 s countdown stays) and each dig finds a chest.
    /// </summary>
    public class MiningTests : IClassFixture<MiningFixture>
    {
        private const string Page = "UI Root/JZBZ/";
        private const string Dig = "UI Root/digmining/BG/";
        private const string Result = "UI Root/MineResultPop/sv/content";
        private const string Home = "UI Root/main/homepage/";
        private readonly MiningFixture _server;

        public MiningTests(MiningFixture server)
        {
            _server = server;
        }

        [Fact]
        public void BelowLevel30TheMiningMapStaysShut()
        {
            _server.MakeCharacter("miner00").Client.Self.Level = 29;
            using (var p = _server.LoggedIn("miner00"))
            {
                p.ClickOn("sprite=JZ_icon0");
                p.WaitFor("label=\"九州宝地在30级之后开放\"");
                Assert.Empty(p.Find(Page + "digs"));
            }
        }

        [Fact]
        public void DigANormalMineStopItDigUntilThePicksRunOutBuyPicksThenTheHomeAndTheBagShowTheGains()
        {
            var account = _server.MakeCharacter("miner01");
            account.Picks = 2;
            account.Client.Money = 200;
            using (var p = _server.LoggedIn("miner01"))
            {
                // The map, its rules panel.
                p.ClickOn("sprite=JZ_icon0");
                Assert.Contains("label=\"2/200\"", p.WaitFor(Page + "digs"));
                Assert.Contains("(0/1)", p.WaitFor("山海宝藏"));
                p.Click(Page + "sm");
                p.WaitFor("label=\"九州宝地玩法\"");
                p.Click(Page + "explication/outer/close");
                Assert.Empty(p.Find("label=\"九州宝地玩法\""));

                // 精铁 asks for level 45.
                p.ClickOn("sprite=XTbaozang");
                p.WaitFor("4100[-]/次");
                p.Click(Dig + "kuang/battle");
                p.WaitFor("label=\"45级之后才能在该宝藏挖宝\"");
                p.Click("UI Root/digmining/close");

                // 青铜: dig, one tick, stop.
                p.ClickOn("sprite=PTbaozang");
                p.WaitFor("2400[-]/次");
                p.Click(Dig + "kuang/battle");
                p.WaitFor("挖矿中。。。（180s）");
                Assert.Equal(1, account.DigMine);
                p.WaitFor("label=\"1/200\"");
                p.WaitFor("当前累计银两: +[eca102]2400[-]");
                p.Click(Dig + "kuang/battle");
                p.Confirm("当前还有矿镐剩余，是否立即结束挖宝？");
                Assert.Contains("离开青铜宝藏，挖宝结束", p.WaitFor(Result));
                Assert.Contains("获得银两：[ffea00]2400[-]", p.WaitFor(Result));
                Assert.Equal(0, account.DigMine);
                Assert.True(account.Client.Gold >= 1000 + 2400);
                p.Click("UI Root/MineResultPop/BG/Closed");

                // Again with the last pick: it runs out.
                p.ClickOn("sprite=PTbaozang");
                p.WaitFor("2400[-]/次");
                p.Click(Dig + "kuang/battle");
                Assert.Contains("矿镐数量耗尽，挖宝结束", p.WaitFor(Result, 10));
                p.WaitFor("label=\"0/200\"");
                p.Click("UI Root/MineResultPop/BG/Closed");
                p.Click(Dig + "kuang/battle");
                p.WaitFor("label=\"矿镐数量不足\"");
                p.Click("UI Root/digmining/close");

                // 50 picks for 80 元宝; the next 50 cost 150, more than is left.
                p.Click(Page + "digs/ADD");
                p.Confirm("是否花费80元宝购买50个矿镐");
                p.WaitFor("label=\"50/200\"");
                Assert.Equal(50, account.Picks);
                Assert.Equal(200 - 80, account.Client.Money);
                p.Click(Page + "digs/ADD");
                p.Confirm("是否花费150元宝购买50个矿镐");
                p.WaitFor("label=\"元宝不足\"");
                Assert.Equal(50, account.Picks);

                // Home: the 元宝 left and the 银两 as the server has them (the idle fights add
                // theirs too); the bag: a 九州宝箱 from each dig, opened there.
                p.Click("UI Root/bottomBar/b1");
                p.WaitFor(Home + "Go#0\tlabel=\"120\"");
                p.Until(() => p.Find(Home + "Go#1\tlabel=\"" + _server.Read(() => account.Client.Gold) + "\"").Count > 0);
                p.Click("UI Root/bottomBar/b4");
                p.Click("UI Root/pack/b#2");
                var chest = p.PathOf("label=\"九州宝箱\"");
                p.Click(chest.Substring(0, chest.LastIndexOf('/')));
                p.ClickOn("sprite=label134", true);
                p.WaitFor("获得了2级宝石*1");
                Assert.Equal(1, _server.Read(() => account.Client.Items[22].Count));
            }
        }

        [Fact]
        public void OccupyAContestedPlaceThenAStrongerPlayerRobsItTheRobbedOneDeletesTheMailTheRobberResetsTheCooldownAndSwitchesMine()
        {
            var victim = _server.MakeCharacter("miner02");
            var robber = _server.MakeCharacter("miner03");
            robber.Client.Self.Level = 60;
            Rules.UpdatePlayer(robber.Client.Self, robber.Client);
            // The robber logs in first: its combat page has had a normal fight when the challenge
            // comes (the PVP playback's end reads the last normal fight's reply).
            using (var r = _server.LoggedIn("miner03"))
            using (var v = _server.LoggedIn("miner02"))
            {
                // A free place in 山海 (one place).
                v.ClickOn("sprite=JZ_icon0");
                v.ClickOn("sprite=SHbaozang");
                v.WaitFor("sprite=JZ_label3");
                v.Click(Dig + "kuang/battle");
                v.ClickOn("sprite=JZ_Kong");
                v.WaitFor("label=\"miner02\"");
                Assert.Equal(6, victim.DigMine);

                // The robber sees it taken, challenges and wins after the combat page's countdown.
                r.ClickOn("sprite=JZ_icon0");
                r.WaitFor("山海宝藏[96ff00](1/1)");
                r.ClickOn("sprite=SHbaozang");
                r.WaitFor("sprite=JZ_label3");
                r.Click(Dig + "kuang/battle");
                r.WaitFor("label=\"miner02\"");
                r.ClickOn("sprite=icon112");
                r.WaitFor("下一关将进行宝藏争夺");
                r.WaitFor(Page + "hint", 60);
                Assert.Equal(6, robber.DigMine);
                Assert.Equal(0, victim.DigMine);
                Assert.Contains("在位置争夺战中被miner03击败，挖宝结束", v.WaitFor(Result));

                // The robbed one's mail says so; without rewards, it can be deleted.
                v.Click("UI Root/MineResultPop/BG/Closed");
                v.Click("UI Root/RobMining/close");
                v.Click("UI Root/bottomBar/b1");
                v.Click(Home + "t#3");
                v.WaitFor("挖宝位置被miner03夺走");
                v.Click(v.PathOf("sprite=label5").Replace("/littlePop", string.Empty));
                v.WaitGone("挖宝位置被miner03夺走");
                Assert.DoesNotContain(_server.Read(() => victim.Mails.ToList()), m => m.Rewards.Count == 0);

                // The 10-minute challenge cooldown, reset for 10 元宝.
                r.ClickOn("sprite=LQbaozang");
                r.WaitFor("sprite=JZ_label3");
                r.Click(Dig + "kuang/battle");
                r.WaitFor("秒后可再次挑战");
                r.ClickOn("sprite=JZ_icon3");
                r.Confirm("是否花费10元宝重置挑战CD");
                r.Wait(1);
                Assert.Equal(0, robber.LastPkTime);
                Assert.Equal(1000 - 10, robber.Client.Money);

                // A free place in 龙泉 while digging in 山海: the switch prompt (the confirm
                // closed the pop, so it is opened again).
                r.ClickOn("sprite=LQbaozang");
                r.WaitFor("sprite=JZ_label3");
                r.Click(Dig + "kuang/battle");
                r.WaitFor("sprite=JZ_Kong");
                Assert.Empty(r.Find("秒后可再次挑战"));
                r.ClickOn("sprite=JZ_icon3");
                Assert.Empty(r.Find("重置挑战CD"));
                r.ClickOn("sprite=JZ_Kong");
                r.Confirm("当前你正在山海宝藏挖宝，是否更换到该宝藏挖宝");
                r.WaitFor("label=\"miner03\"");
                Assert.Equal(7, robber.DigMine);
                r.Click("UI Root/RobMining/close");
                r.Click("UI Root/bottomBar/b1");
                r.WaitFor(Home + "Go#0\tlabel=\"990\"");
            }
        }
    }
}
