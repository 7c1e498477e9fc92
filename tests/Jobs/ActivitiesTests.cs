/*
 * Drives logged-in players through the activity page and its panels against the stub server,
 * checking both what the screen shows and what the server's world stores. A test makes its
 * characters straight in the world, sometimes setting their fields first, then logs in through a
 * PlayerSession, clicks UI paths and waits for labels or sprites. WaitFor takes a path or a text
 * fragment and hands back the matched text, which the asserts search for a label or a sprite.
 * Money and account fields are then read back from the world to confirm that a claim paid once and
 * that a refusal paid nothing.
 */
using System;
using System.Linq;
using ServerStub;
using Tests.Support;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// Start money 1000 is the base every money check counts from; start level 20 reaches the
    /// level-rush tier of 20 but not the next one.
    /// </summary>
    public class ActivitiesFixture : ServerFixture
    {
        protected override void Configure(Settings s)
        {
            s.StartLevel = 20;
            s.StartMoney = 1000;
        }
    }

    /// <summary>
    /// The activities, each in the window that the server opens around the
    /// present (activity-days).
    /// </summary>
    public class ActivitiesTests : IClassFixture<ActivitiesFixture>
    {
        private const string Page = "UI Root/activities/";
        /// <summary>
        /// One fixture, and so one server and world, is shared by all tests of the class through
        /// IClassFixture, so each test uses character names of its own and the rankings also see
        /// other tests' characters.
        /// </summary>
        private readonly ActivitiesFixture _server;

        public ActivitiesTests(ActivitiesFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// A logged-in player on the activity page's panel n (the login's own activity requests
        /// answered first).
        /// </summary>
        private PlayerSession OnPanel(string name, int n)
        {
            // n picks the activity entry: n = 3 clicks "UI
            // Root/activities/mainactivity/sv/item3/item3". Every caller disposes the returned
            // session with using.
            var p = _server.LoggedIn(name);
            p.Wait(3.5);
            p.Click("UI Root/main/homepage/activity");
            p.Click(Page + "mainactivity/sv/item" + n + "/item" + n);
            return p;
        }

        private int Money(string name)
        {
            // Locked because the world is shared with the running server while the test reads it.
            lock (_server.World.Lock)
            {
                return _server.World.Find(name).Client.Money;
            }
        }

        [Fact]
        public void RankingsShowRewardsAndMyPlaceAndTheFirstWeekDoublesRunFromCreation()
        {
            // Power 999999 puts rank01 ahead of rank02, so rank02's place must come out above 1.
            _server.MakeCharacter("rank01", 2).Client.Self.Power = 999999;
            _server.MakeCharacter("rank02", 1);
            using (var p = OnPanel("rank02", 1))
            {
                // The expected place is rank02's 1-based index among all characters in the world,
                // ordered by power descending, then by client Id; characters from other tests
                // count too, so the number is worked out here rather than fixed.
                var mine = _server.World.Characters().OrderByDescending(a => a.Client.Self.Power).ThenBy(a => a.Client.Id)
                    .Select(a => a.Name).ToList().IndexOf("rank02") + 1;
                Assert.True(mine > 1);
                p.WaitFor("label=\"[510800]我的排名：[b1530f]" + mine + "\"");
                p.WaitFor("label=\"[510800]第1名\"");
                // The first-place row's reward tip must carry 5000.
                Assert.Contains("label=\"5000\"", p.WaitFor(Page + "qunxiong/bg#1/bg2/sv/Go#0/cell#0/tip"));
                p.WaitFor("label=\"[510800]第51-100名\"");
                Assert.Contains("label=\"02\"", p.WaitFor(Page + "qunxiong/bg#0/Time/timeD"));

                // Closes the rankings panel and opens entry 4 to check its row states and the
                // hours in its second row.
                p.Click(Page + "qunxiong/bg#0/Closed");
                p.Click(Page + "mainactivity/sv/item4/item4");
                Assert.Contains("sprite=Hd_label10", p.WaitFor(Page + "quanjiafu/listpanel/item1/state"));
                Assert.Contains("sprite=Hd_label6", p.WaitFor(Page + "quanjiafu/listpanel/item2/state"));
                Assert.Contains("label=\"23\"", p.WaitFor(Page + "quanjiafu/listpanel/item2/timeH"));
                // bottomBar/b1 leads back to the homepage, where double#0 must show the double_07
                // sprite.
                p.Click("UI Root/bottomBar/b1");
                Assert.Contains("sprite=double_07", p.WaitFor("UI Root/main/homepage/double#0"));
            }
        }

        [Fact]
        public void LevelRushClaimsAReachedTierOnceAndRefusesAHigherOne()
        {
            _server.MakeCharacter("rush01");
            using (var p = OnPanel("rush01", 2))
            {
                p.WaitFor("label=\"[510800]20级冲级大礼包\"");
                // Claims the tier-20 row: its tip turns to Hd_label7 and money goes from 1000 to
                // 1100.
                p.Click(Page + "chongji/bg#1/Go#1/get");
                p.WaitFor(Page + "chongji/bg#1/Go#1/get/tip1\tsprite=Hd_label7");
                p.WaitFor("label=\"获得了初级英雄帖*2\"");
                Assert.Equal(1100, Money("rush01"));

                // The next tier is above level 20, so it is refused and its tip shows Hd_label8;
                // RushGots holding only 20 shows the refusal recorded nothing and the first claim
                // counted once.
                p.Click(Page + "chongji/bg#1/Go#2/get");
                p.WaitFor("label=\"等级不足，无法领取\"");
                Assert.Contains("sprite=Hd_label8", p.WaitFor(Page + "chongji/bg#1/Go#2/get/tip1"));
                Assert.Equal(new[] { 20 }, _server.World.Find("rush01").RushGots);
            }
        }

        [Fact]
        public void LuckyBagWithTooLowAVipLevelOffersTheRechargePopup()
        {
            // bag01's VIP level is left as made, below the VIP1 the label asks for, so the
            // purchase is refused; cancelling the confirmation opens the recharge popup, and money
            // stays 1000.
            _server.MakeCharacter("bag01");
            using (var p = OnPanel("bag01", 3))
            {
                p.WaitFor("label=\"VIP1可购买\"");
                p.Click(Page + "lilian/downbg/down/buybg");
                p.WaitFor("label=\"您VIP等级不足无法购买福袋\"");
                p.Click("UI Root/ConfirmPop/introbox/bgborder/cancel");
                p.WaitFor("UI Root/rechargePop");
                Assert.Equal(1000, Money("bag01"));
            }
        }

        [Fact]
        public void LuckyBagBoughtWithTheVipLevelThenItsRowsClaimedByLevel()
        {
            // VIP level 1 is set before login so the panel allows the purchase.
            _server.MakeCharacter("bag02").Client.Self.VipLevel = 1;
            using (var p = OnPanel("bag02", 3))
            {
                var rows = Page + "lilian/downbg/down/listbg/listpanel/";
                // Claiming a row before the bag is bought is refused.
                p.Click(rows + "item2/get");
                p.WaitFor("label=\"请先购买福袋\"");

                // Buying asks to confirm a cost of 100; ok takes money from 1000 to 900.
                p.Click(Page + "lilian/downbg/down/buybg");
                p.WaitFor("label=\"是否要花费100元宝购买初级福袋\"");
                p.Click("UI Root/ConfirmPop/introbox/bgborder/ok");
                p.WaitFor("label=\"购买成功!\"");
                p.WaitFor("label=\"已购买\"");
                Assert.Equal(900, Money("bag02"));
                // A second tap on the bought bag must still show the bought label.
                p.Click(Page + "lilian/downbg/down/buybg");
                p.WaitFor("label=\"已购买\"");

                // Once bought, row 2 can be claimed: money goes 900 + 150 = 1050 and its button
                // turns to icon17.
                p.Click(rows + "item2/get");
                p.WaitFor("label=\"领取成功!\"");
                p.WaitFor(rows + "item2/get\tsprite=icon17");
                Assert.Equal(1050, Money("bag02"));

                // Row 3 needs a level above 20, so it is refused; money stays 1050, and the
                // homepage money label must show that same 1050.
                p.Click(rows + "item3/get");
                p.WaitFor("label=\"等级不足，无法领取\"");
                Assert.Equal(1050, Money("bag02"));
                p.Click("UI Root/bottomBar/b1");
                p.WaitFor("UI Root/main/homepage/Go#0\tlabel=\"1050\"");
            }
        }

        [Fact]
        public void BigWheelSpinsFreeThenAsksBeforeAPaidSpin()
        {
            _server.MakeCharacter("wheel01");
            using (var p = OnPanel("wheel01", 5))
            {
                var wheel = Page + "bigwheel/bg/";
                // The panel starts with 1 free spin.
                Assert.Contains("label=\"1\"", p.WaitFor(wheel + "free"));
                p.Click(wheel + "start");
                p.Wait(1);
                // Taps while the wheel turns send nothing.
                p.Click(wheel + "start");
                // The free spin awards item 18 once: WheelSpins becomes 1 and Items[18].Count 1,
                // with no money taken, as the later 900 confirms.
                p.WaitFor("UI Root/Award/Go#1\tsprite=item18");
                p.WaitFor("label=\"[510800]菩提果*1\"");
                var account = _server.World.Find("wheel01");
                Assert.Equal(1, account.WheelSpins);
                Assert.Equal(1, account.Client.Items[18].Count);
                p.Click("UI Root/Award/b#3");

                // With the free spin used the cost label reads 100, and a tap asks first, counting
                // the 1 spin done; b#3 on the message confirms.
                Assert.Contains("label=\"100\"", p.WaitFor(wheel + "cost"));
                p.Wait(1);
                p.Click(wheel + "start");
                p.WaitFor("label=\"[510800]您已经抽取1次，是否消耗100元宝转一次江湖罗盘\"");
                p.Click("UI Root/message/b#3");
                // The paid spin takes money from 1000 to 900 and WheelSpins to 2.
                p.Click("UI Root/bottomBar/b1");
                p.WaitFor("UI Root/main/homepage/Go#0\tlabel=\"900\"");
                Assert.Equal(900, Money("wheel01"));
                Assert.Equal(2, account.WheelSpins);
            }
        }

        [Fact]
        public void BigWheelPaidSpinWithoutTheMoneyIsRefused()
        {
            // Money 50 is below the 100 a spin costs, and WheelDay set to today makes the panel
            // show the paid cost from the start, with the prompt counting 0 spins.
            _server.MakeCharacter("wheel02").Client.Money = 50;
            _server.World.Find("wheel02").WheelDay = DateTime.Today;
            using (var p = OnPanel("wheel02", 5))
            {
                var wheel = Page + "bigwheel/bg/";
                Assert.Contains("label=\"100\"", p.WaitFor(wheel + "cost"));
                p.Click(wheel + "start");
                p.WaitFor("label=\"[510800]您已经抽取0次，是否消耗100元宝转一次江湖罗盘\"");
                // Confirming without the money is refused and WheelSpins stays 0.
                p.Click("UI Root/message/b#3");
                p.WaitFor("label=\"元宝不足\"");
                Assert.Equal(0, _server.World.Find("wheel02").WheelSpins);

                // The buy button opens the recharge popup, after which the homepage must come up.
                p.Click(wheel + "buy");
                p.WaitFor("UI Root/rechargePop");
                p.WaitFor("UI Root/main/homepage");
            }
        }

        [Fact]
        public void SpinCountMilestonesAreClaimedOnceReached()
        {
            _server.MakeCharacter("wheel03");
            // 45 spins are set before login, so the panel opens with that count.
            _server.World.Find("wheel03").WheelSpins = 45;
            using (var p = OnPanel("wheel03", 8))
            {
                var rows = Page + "wheelscount/bg#1/sv/";
                p.WaitFor("label=\"[ffde00]您当前已累计转动罗盘:[-]45\"");
                // At 45 spins the third row has no b#1 button at all, while the second row's shows
                // icon15.
                Assert.Empty(p.Find(rows + "Go#2/bg/b#1"));
                Assert.Contains("sprite=icon15", p.WaitFor(rows + "Go#1/bg/b#1"));

                // Claiming the first row gives its reward in item 17, whose count must then be 20,
                // and its button turns to icon17.
                p.Click(rows + "Go#0/bg/b#1");
                p.WaitFor("label=\"获得了高级英雄帖*2\"");
                p.WaitFor(rows + "Go#0/bg/b#1\tsprite=icon17");
                var account = _server.World.Find("wheel03");
                Assert.Equal(20, account.Client.Items[17].Count);

                // The button stays: another tap is answered by the server.
                p.Click(rows + "Go#0/bg/b#1");
                p.WaitFor("label=\"已领取\"");
                // The count is still 20, so the repeat tap paid nothing.
                Assert.Equal(20, account.Client.Items[17].Count);
            }
        }

        [Fact]
        public void RedBagsOpenWhileAnyIsLeftThenSayNoneLeft()
        {
            _server.MakeCharacter("red01");
            // One red bag is left for the market panel.
            _server.World.Find("red01").MarketRedBags = 1;
            using (var p = OnPanel("red01", 6))
            {
                var market = Page + "newYearMarket/bg/";
                p.WaitFor("label=\"红包剩余次数: [ffea00]1\"");
                p.Click(market + "redbag/chai");
                p.WaitFor("label=\"红包剩余次数: [ffea00]0\"");
                // The gain is money over the 1000 start and must lie in 1 to 88, e.g. money 1037
                // means 37; the count label and the popup must show that same number.
                var got = Money("red01") - 1000;
                Assert.InRange(got, 1, 88);
                p.WaitFor(market + "getbag/count#0\tlabel=\"[ffea00]" + got + "\"");
                p.WaitFor("label=\"获得了元宝*" + got + "\"");
                // Taps getbag, then waits a second before opening again, which is refused now that
                // 0 bags are left.
                p.Click(market + "getbag");
                p.Wait(1);
                p.Click(market + "redbag/chai");
                p.WaitFor("label=\"次数用尽\"");

                // Entry 7, the pay panel, shows 0 recharged and 0 bags, and its open is refused
                // too; money staying 1000 + got shows neither refusal paid.
                p.Click(market + "Closed");
                p.Click(Page + "mainactivity/sv/item7/item7");
                var pay = Page + "newYearPay/bg/";
                p.WaitFor("label=\"您当前已充值： [ffea00]0[-] 元\"");
                p.WaitFor("label=\"红包剩余次数: [ffea00]0[-] 次\"");
                p.Click(pay + "redbag/chai");
                p.WaitFor("label=\"次数用尽\"");
                Assert.Equal(1000 + got, Money("red01"));
            }
        }

        [Fact]
        public void SongDailyGiftIsClaimedOnceADay()
        {
            _server.MakeCharacter("song01");
            using (var p = _server.LoggedIn("song01"))
            {
                // The song entry comes up on the homepage after login; its popup shows the get
                // sprite Act_icon2 and 2 in its day label.
                p.WaitFor("UI Root/main/homepage/song");
                p.Click("UI Root/main/homepage/song");
                Assert.Contains("sprite=Act_icon2", p.WaitFor("UI Root/AcitvitySongPop/get"));
                Assert.Contains("label=\"2\"", p.WaitFor("UI Root/AcitvitySongPop/day"));
                p.Click("UI Root/AcitvitySongPop/get");
                p.WaitFor("label=\"获得了5级宝石*1\"");
                // After the claim, get turns to Act_icon3 and Items[17].Count must be 10.
                p.WaitFor("UI Root/AcitvitySongPop/get\tsprite=Act_icon3");
                Assert.Equal(10, _server.World.Find("song01").Client.Items[17].Count);

                // A second claim on the same day is refused and the count stays 10.
                p.Click("UI Root/AcitvitySongPop/get");
                p.WaitFor("label=\"今日已领取\"");
                Assert.Equal(10, _server.World.Find("song01").Client.Items[17].Count);
            }
        }

        [Fact]
        public void FirstRechargeGiftShowsItsWeaponAndStaysUnclaimedWithoutARecharge()
        {
            // With FreeESlots emptied, the claim is refused for a full bag, ahead of any recharge
            // check.
            _server.MakeCharacter("first01").Client.FreeESlots.Clear();
            using (var p = _server.LoggedIn("first01"))
            {
                p.WaitFor("UI Root/main/homepage/FristBuy");
                p.Click("UI Root/main/homepage/FristBuy");
                p.WaitFor("UI Root/ActivityFristBuyPop/weapon");
                p.Click("UI Root/ActivityFristBuyPop/get");
                p.WaitFor("label=\"背包已满,无法领取\"");
            }

            // A character with free slots gets the no-recharge refusal instead; the weapon name
            // shown must match Rules.FirstRechargeGift(client).Rewards[4].Name, and no item 20 is
            // added.
            var client = _server.MakeCharacter("first02").Client;
            using (var p = _server.LoggedIn("first02"))
            {
                p.WaitFor("UI Root/main/homepage/FristBuy");
                p.Click("UI Root/main/homepage/FristBuy");
                p.WaitFor("UI Root/ActivityFristBuyPop/weapon/name\tlabel=\"[510800]" + Rules.FirstRechargeGift(client).Rewards[4].Name + "\"");
                p.Click("UI Root/ActivityFristBuyPop/get");
                p.WaitFor("label=\"首次充值后才能领取\"");
                Assert.False(client.Items.ContainsKey(20));
            }
        }
    }
}
