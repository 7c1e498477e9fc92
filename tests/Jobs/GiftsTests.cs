using System;
using Assets.Game.Prototype;
using ServerStub;
using Tests.Support;
using Xunit;

namespace Tests.Jobs
{
    public class GiftsFixture : ServerFixture
    {
        protected override void Configure(Settings s)
        {
            s.StartLevel = 10;
            s.StartMoney = 100;
        }
    }

    /// <summary>
    /// Gifts, pay and VIP, each from the start as a person plays it. Nothing
    /// is paid: a VIP level, a monthly card or a beaten boss is the test's own call on the account.
    /// </summary>
    public class GiftsTests : IClassFixture<GiftsFixture>
    {
        private const string Bag = "UI Root/giftbag/";
        private const string Invite = "UI Root/giftBagInvitePop/b/";
        private const string Recharge = "UI Root/rechargePop/";
        private const string Vip = "UI Root/rechargeVipIntroPop/";
        private readonly GiftsFixture _server;

        public GiftsTests(GiftsFixture server)
        {
            _server = server;
        }

        private static string Label(string text)
        {
            return "label=\"" + text + "\"";
        }

        /// <summary>
        /// The login, server, grade and boss gifts claimed from GiftBagPop (rows
        /// refresh to the next grade and boss), the monthly card's buy reaching the unpaid pay
        /// path, and an activation code (a wrong one gives nothing).
        /// </summary>
        [Fact]
        public void GiftBagClaimsFourGiftsMonthlyCardIsUnpaidAndAnActivationCode()
        {
            var a = _server.MakeCharacter("gift01", 1);
            a.Client.TopMap = 2;
            var gold = a.Client.Gold;
            using (var p = _server.LoggedIn("gift01"))
            {
                p.ClickOn("sprite=icon91");
                p.WaitFor(Label("[510800]签到礼包(第1天)"));
                p.Click(Bag + "sv/b#0/littlePop#3");
                p.WaitFor(Label("获得银两X5000,强化玄晶X1"));
                p.Click(Bag + "sv/b#1/littlePop#3");
                p.Click(Bag + "sv/b#2/littlePop#3");
                p.WaitFor(Label("[510800]20级成长礼包"));
                p.Click(Bag + "sv/b#3/littlePop#3");
                p.WaitFor(Label("[510800]击败Boss[洛阳城]"));
                lock (_server.World.Lock)
                {
                    Assert.Equal(1, a.LoginGiftDays);
                    Assert.Equal(1, a.ServerGiftDays);
                    Assert.Equal(20, a.NextGrade);
                    Assert.Equal(2, a.NextBossId);
                    Assert.Equal(6, a.Client.Items[17].Count);
                    Assert.Equal(1, a.Client.Items[1].Count);
                }

                p.Click(Bag + "b/littlePop#2");
                p.WaitFor(Label("暂不开放"));

                p.Click(Bag + "bg/Init");
                p.Type(Invite + "inName", "NOSUCH");
                p.Click(Invite + "QD");
                p.Wait(1);
                Assert.False(a.InviteGiftGot);
                p.Click(Bag + "bg/Init");
                p.Type(Invite + "inName", "JX2015");
                p.Click(Invite + "QD");
                p.WaitFor("获得了银两*20000");
                lock (_server.World.Lock)
                {
                    Assert.True(a.InviteGiftGot);
                    // The fights on the home screen go on winning 银两 meanwhile.
                    Assert.InRange(a.Client.Gold - gold, 65000, 70000);
                    Assert.Equal(100, a.Client.Money);
                    Assert.Equal(0, a.MonthCardDays);
                }
            }
        }

        /// <summary>
        /// RechargePop's VIP bar and packs, the monthly card while one runs, another pack reaching
        /// the unpaid pay path, the VIP privileges paged, the VIP1 gift claimed (its row leaves the
        /// list), and the card's days in the gift bag.
        /// </summary>
        [Fact]
        public void RechargeShowsVipAndPacksPayStaysUnpaidAndTheVipGiftIsClaimed()
        {
            var a = _server.MakeCharacter("vip01", 2);
            a.Client.Self.VipLevel = 2;
            a.MonthCardDays = 30;
            var gold = a.Client.Gold;
            using (var p = _server.LoggedIn("vip01"))
            {
                p.ClickOn("sprite=icon93");
                Assert.Contains("即可成为 [fee600]VIP3", p.WaitFor("再充值 [fee600]200[-]元宝"));
                Assert.Contains(Label("￥30"), p.WaitFor(Recharge + "g/item1/buy/price"));
                Assert.Contains(Label("60元宝"), p.WaitFor(Recharge + "g/item2/money"));

                p.Click(Recharge + "g/item1/buy");
                p.WaitFor(Label("您当前还有月卡时间，无法购买"));
                p.Click(Recharge + "g/item2/buy");
                p.WaitFor(Label("暂不开放"));

                p.Click(Recharge + "vipdetail");
                p.WaitFor(Label("VIP简介"));
                p.Click(Vip + "vipintro/rightbtn");
                p.Click(Vip + "vipintro/rightbtn");
                p.WaitFor(Label("[510800]累计充值 [ffe600]60[-]元宝 即可享受该特权[-]"));

                p.Click(Vip + "vipTip2");
                p.WaitFor(Label("[510800]VIP2级福利礼包"));
                Assert.Contains(Label("[510800]VIP1级福利礼包"), p.WaitFor(Vip + "vipintro2/contentpanel2/vipGift#0/bgVipGift/label"));
                p.Click(Vip + "vipintro2/contentpanel2/vipGift#0/bgVipGift/get");
                p.WaitFor("获得了银两*50000");
                p.Wait(0.5);
                Assert.Empty(p.Find("VIP1级福利礼包"));
                lock (_server.World.Lock)
                {
                    Assert.InRange(a.Client.Gold - gold, 50000, 55000);
                    Assert.Equal(10, a.Client.Items[17].Count);
                    Assert.Contains(1, a.VipGiftsGot);
                    Assert.Equal(100, a.Client.Money);
                    Assert.Equal(2, a.Client.Self.VipLevel);
                }

                // The privileges' recharge button only closes; the gift bag shows the card's days.
                p.Click(Vip + "vipbuy");
                p.Click(Recharge + "close");
                p.ClickOn("sprite=icon91");
                p.WaitFor(Label("[510800]30天"));
            }
        }

        /// <summary>
        /// The online gift, due once its minutes have passed, claimed from LoginGiftPop;
        /// the countdown restarts and the pop then shows no claim button.
        /// </summary>
        [Fact]
        public void OnlineGiftIsClaimedAndItsCountdownRestarts()
        {
            var a = _server.MakeCharacter("online01", 3);
            a.Client.Self.LastGiftTime = DateTime.Now.AddMinutes(-2).ToString("yyyy-MM-dd HH:mm:ss");
            var gold = a.Client.Gold;
            using (var p = _server.LoggedIn("online01"))
            {
                p.WaitFor(Label("[96ff00]可领取"));
                p.Click("UI Root/main/homepage/loginGift");
                Assert.Contains(Label("2000"), p.WaitFor("UI Root/LoginGiftPop/bgBorder/goldSprite/goldLabel#0"));
                p.Click("UI Root/LoginGiftPop/bgBorder/getbg");
                p.WaitFor("获得了银两*2000");
                Assert.Contains("label=\"2:5", p.WaitFor("UI Root/main/homepage/loginGift/loginGiftLabel"));
                lock (_server.World.Lock)
                {
                    Assert.Equal(1, a.Client.Self.GiftCount);
                    Assert.InRange(a.Client.Gold - gold, 2000, 7000);
                    Assert.Equal(105, a.Client.Money);
                }

                p.Click("UI Root/main/homepage/loginGift");
                p.WaitFor("UI Root/LoginGiftPop/bgBorder/goldSprite");
                Assert.Empty(p.Find("UI Root/LoginGiftPop/bgBorder/getbg"));
            }
        }

        /// <summary>
        /// VitalityGiftPop shows today's vitality, earned by the day's login, a quick combat and a
        /// money-tree shake; a box reached is claimed, one not reached is refused. After 10 online
        /// gifts their button is gone.
        /// </summary>
        [Fact]
        public void VitalityBoxIsClaimedOnceReachedAndRefusedBefore()
        {
            var a = _server.MakeCharacter("vital01", 1);
            a.Client.Self.GiftCount = 10;
            using (var p = _server.LoggedIn("vital01"))
            {
                // The notice read once, a report is no longer taken for the login's.
                p.ClickOn("sprite=icon102");
                p.Click(p.PathOf("UI Root/Notice/Closed"));
                p.Click("UI Root/bottomBar/b3");
                p.Click("UI Root/battle/z4/b2#1");
                p.WaitFor("快速战斗");
                p.ClickOn("sprite=label25", true);
                p.WaitFor("快速战斗报告");
                p.Click("UI Root/quick/b#2");
                p.Click("UI Root/bottomBar/b6");
                p.ClickOn("sprite=market_yaoqianshu", true);
                p.Click("UI Root/market/4/bgboder/b");
                _server.Until(() => a.Client.Self.YaoYaoFree == 0);
                var gold = _server.Read(() => a.Client.Gold);
                p.Click("UI Root/bottomBar/b1");
                Assert.Empty(p.Find("UI Root/main/homepage/loginGift"));
                p.Click("UI Root/main/homepage/vitality");
                p.WaitFor(Label("今日活跃度：30"));
                Assert.Contains(Label("30活跃可领取"), p.WaitFor("UI Root/vitalityGiftPop/gift#1/l"));
                p.Click("UI Root/vitalityGiftPop/gift#1");
                p.WaitFor(Label("30活跃已领取"));
                p.Click("UI Root/vitalityGiftPop/gift#2");
                p.WaitFor(Label("活跃度不足"));
                lock (_server.World.Lock)
                {
                    Assert.Equal(1, a.Vitality.G30);
                    Assert.Equal(0, a.Vitality.G60);
                    Assert.InRange(a.Client.Gold - gold, 30000, 35000);
                }
            }
        }
    }
}
