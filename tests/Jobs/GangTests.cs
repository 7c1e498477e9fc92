using System;
using System.Linq;
using ServerStub;
using Tests.Support;
using Xunit;

namespace Tests.Jobs
{
    public class GangFixture : ServerFixture
    {
        protected override void Configure(Settings settings)
        {
            settings.StartLevel = 10;
            settings.StartMoney = 1000;
            settings.GangBoss = 12;
            settings.GangAttack = 4;
        }

        /// <summary>A gang led by a new character, made by the test's own call.</summary>
        public Gang MakeGang(string leader, string name, int power = 0)
        {
            var account = MakeCharacter(leader);
            lock (World.Lock)
            {
                var gang = World.CreateGang(account, name, "欢迎加入" + name);
                gang.Power = power;
                return gang;
            }
        }

        /// <summary>A new character in the gang as a plain member.</summary>
        public Account Join(string name, Gang gang)
        {
            var account = MakeCharacter(name);
            lock (World.Lock)
            {
                World.JoinGang(account, gang, 3);
            }
            return account;
        }
    }

    /// <summary>
    /// The gang, from the home screen's gang button, as a person plays it; the
    /// jobs of a leader and a member run with two players at once.
    /// </summary>
    public class GangTests : IClassFixture<GangFixture>
    {
        private const string Pre = "UI Root/gangpre/";
        private const string Pop = "UI Root/GangPop/";
        private const string Confirm = "UI Root/ConfirmPop/introbox/bgborder/";
        private const string Boss = "UI Root/gang/signin/bossbg/";
        private readonly GangFixture _server;

        public GangTests(GangFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// The home screen's gang button, once the login's own requests are answered (the game
        /// takes no click while it waits).
        /// </summary>
        private static void OpenGang(PlayerSession p, bool inGang = true)
        {
            p.Wait(1.5);
            p.ClickOn("sprite=icon96");
            p.WaitFor(inGang ? "UI Root/gang/membersbtn" : Pre + "createbtn", 3);
        }

        [Fact]
        public void BelowLevelTenTheGangIsClosed()
        {
            var account = _server.MakeCharacter("gang_low");
            account.Client.Self.Level = 9;
            using (var p = _server.LoggedIn("gang_low"))
            {
                p.Wait(1.5);
                p.ClickOn("sprite=icon96");
                p.WaitFor("label=\"帮会10级开放\"");
                Assert.Empty(p.Find(Pre + "createbtn"));
            }
        }

        /// <summary>The path of the row (…/itemN) of a list that shows the gang's name.</summary>
        private static string Row(PlayerSession p, string list, string name)
        {
            for (var i = 0; i < 50; i++)
            {
                var hit = p.Find("label=\"" + name + "\"").FirstOrDefault(l => l.Contains(list));
                if (hit != null)
                {
                    var path = hit.Split('\t')[0].Trim();
                    return path.Substring(0, path.IndexOf("/border/"));
                }
                p.Wait(0.2);
            }
            throw new System.Exception("no row " + name + " in " + list);
        }

        [Fact]
        public void RecommendedListSearchLeaderboardThenJoin()
        {
            var open = _server.MakeGang("gang_l1", "青龙帮");
            var strict = _server.MakeGang("gang_l2", "白虎帮", 999999);
            _server.MakeCharacter("gang_j1");
            using (var p = _server.LoggedIn("gang_j1"))
            {
                // The recommended list; a gang whose condition the player meets has a join button.
                OpenGang(p, false);
                var openRow = Row(p, Pre + "defaultList/", "青龙帮");
                var strictRow = Row(p, Pre + "defaultList/", "白虎帮");
                Assert.NotEmpty(p.Find(openRow + "/border/contentbg/gang_join"));
                Assert.Contains("战斗力>999999", p.Find(strictRow + "/border/contentbg/label5")[0]);

                // Search by number.
                p.Click(Pre + "searchbtn");
                p.Type(Pop + "SearchGang/bgborder/searchValueBg/searchValue", "abc");
                p.Click(Pop + "SearchGang/bgborder/ok");
                p.WaitFor("label=\"只支持数字搜索\"");
                p.Type(Pop + "SearchGang/bgborder/searchValueBg/searchValue", strict.Id.ToString());
                p.Click(Pop + "SearchGang/bgborder/ok");
                Assert.Equal(Pre + "seachList/listpanel/item1", Row(p, Pre + "seachList/", "白虎帮"));
                p.Click(Pre + "searchbtn");
                p.Type(Pop + "SearchGang/bgborder/searchValueBg/searchValue", "9999");
                p.Click(Pop + "SearchGang/bgborder/ok");
                p.Wait(1);
                Assert.Empty(p.Find(Pre + "seachList/listpanel/item1"));

                // Back to the recommended list (already fetched, so no new request).
                p.Click(Pre + "refreshbtn");
                Assert.Equal(openRow, Row(p, Pre + "defaultList/", "青龙帮"));

                // The leaderboard.
                p.Click(Pre + "leaderborderbtn");
                p.WaitFor("label=\"帮派排行榜\"");
                Row(p, "UI Root/GangLeaderborderPop/", "白虎帮");
                p.Click("UI Root/GangLeaderborderPop/bgborder/close");

                // The server checks the power condition, then joining opens the gang page.
                p.Click(strictRow + "/border");
                p.WaitFor("label=\"是否要加入 白虎帮 \"");
                p.Click(Confirm + "ok");
                p.WaitFor("label=\"战斗力不足，无法加入该帮会\"");
                p.Click(openRow + "/border/contentbg/gang_join");
                p.WaitFor("label=\"是否要加入 青龙帮 \"");
                p.Click(Confirm + "ok");
                p.WaitFor("UI Root/gang/ganginfo/name\t青龙帮");
                Assert.Equal(open.Id, _server.World.Find("gang_j1").Client.GangId);
            }
        }

        [Fact]
        public void CreateThenMembersThenQuit()
        {
            var account = _server.MakeCharacter("gang_c1");
            using (var p = _server.LoggedIn("gang_c1"))
            {
                // The name and notice are checked before the request; creating costs 300 元宝.
                OpenGang(p, false);
                p.Click(Pre + "createbtn");
                p.Click(Pop + "CreateGang/bgborder/ok");
                p.WaitFor("label=\"帮会名字不能为空\"");
                p.Type(Pop + "CreateGang/bgborder/createNameBg/createName", "傻逼帮");
                p.Click(Pop + "CreateGang/bgborder/ok");
                p.WaitFor("label=\"帮会名字中含有敏感词\"");
                p.Type(Pop + "CreateGang/bgborder/createNameBg/createName", "朱雀帮");
                p.Type(Pop + "CreateGang/bgborder/createNoticeBg/createNotice", "傻逼");
                p.Click(Pop + "CreateGang/bgborder/ok");
                p.WaitFor("label=\"帮会公告中含有敏感词\"");
                p.Type(Pop + "CreateGang/bgborder/createNoticeBg/createNotice", "同心协力");
                p.Click(Pop + "CreateGang/bgborder/ok");
                p.WaitFor("UI Root/gang/ganginfo/name\t朱雀帮");
                p.WaitFor("UI Root/gang/ganginfo/noticebg/notice\t公告:同心协力");
                Assert.Equal(700, account.Client.Money);

                // The members, the leader first.
                p.Click("UI Root/gang/membersbtn");
                p.WaitFor("UI Root/gangmemberpop/memberpanel/item1/border/contentbg/label2\tgang_c1");
                p.WaitFor("UI Root/gangmemberpop/memberpanel/item1/border/contentbg/label4\t帮主");
                p.WaitFor("UI Root/gangmemberpop/membercount\t帮会人数：1/25");

                // Quitting goes back to the gang list.
                p.Click("UI Root/gangmemberpop/gang_quit");
                p.Confirm("确认要退出帮会？");
                p.WaitFor(Pre + "createbtn");
                Assert.Equal(0, account.Client.GangId);
                Assert.DoesNotContain(_server.World.Gangs, g => g.Name == "朱雀帮");
            }
        }

        [Fact]
        public void BossBeatenThenSignInTwiceThenExchangeInTheStore()
        {
            var gang = _server.MakeGang("gang_s1", "玄武帮");
            var account = _server.World.Find("gang_s1");
            using (var p = _server.LoggedIn("gang_s1"))
            {
                OpenGang(p);
                p.WaitFor("UI Root/gang/ganginfo/name\t玄武帮");

                // The boss (1000 HP a level) beaten within the raid by the opening hit and two
                // strikes: its level rises by 5 and its fighter gets 100 contribution.
                p.Click(Boss + "_bossSet/battle#0");
                p.Confirm("本次为免费次数");
                p.WaitFor(Boss + "_bossStart/battle#1");
                p.Click(Boss + "_bossStart/battle#1");
                p.Confirm("是否花费20元宝进行一次强击");
                p.WaitFor(Boss + "_bossStart/t1#1\t强击：1/5");
                p.Click(Boss + "_bossStart/battle#1");
                p.Confirm("是否花费20元宝进行一次强击");
                p.WaitFor(Boss + "_bossSet/battle#0");
                p.WaitFor(Boss + "bosslv\t25");
                p.WaitFor("UI Root/gang/store/contributionvalue\t100/100");
                Assert.False(gang.BossOn);
                Assert.Equal(25, gang.BossLevel);

                // The sign-in gives contribution once a day.
                p.Click("UI Root/gang/signinbtn");
                p.WaitFor("label=\"成功签到\"");
                p.WaitFor("label=\"获得公会贡献20\"");
                p.WaitFor("UI Root/gang/store/contributionvalue\t120/120");
                p.Click("UI Root/gang/signinbtn");
                p.WaitFor("label=\"你今天已经签到过了\"");

                // Goods for contribution.
                p.Click("UI Root/gang/storebtn");
                p.WaitFor("label=\"强化玄晶\"");
                p.Click("UI Root/gang/store/item0/b#4");
                p.WaitFor("label=\"兑换成功\"");
                p.WaitFor("UI Root/gang/store/contributionvalue\t70/120");
                Assert.Equal(5, account.Client.Items[17].Count);
                p.Click("UI Root/gang/store/item3/b#4");
                p.WaitFor("label=\"贡献不足\"");
                Assert.Equal(70, account.Client.GangValue);
            }
        }

        [Fact]
        public void SignedElsewhereThenTheLeaderSetsTheConditionAndTheNotice()
        {
            var gang = _server.MakeGang("gang_m0", "飞鹰帮");
            using (var p = _server.LoggedIn("gang_m0"))
            {
                OpenGang(p);
                p.WaitFor("UI Root/gang/ganginfo/name\t飞鹰帮");

                // Signed in elsewhere today: the server's answer marks it, then the page knows.
                lock (_server.World.Lock)
                {
                    _server.World.Find("gang_m0").GangSignDay = DateTime.Today.ToString("yyyy-MM-dd");
                }
                p.Click("UI Root/gang/signinbtn");
                p.WaitFor("label=\"今天已签到，无法重复签到\"");
                p.Click("UI Root/gang/signinbtn");
                p.WaitFor("label=\"你今天已经签到过了\"");

                p.Click("UI Root/gang/membersbtn");
                p.Click("UI Root/gangmemberpop/gang_manage");
                p.WaitFor(Pop + "ManageGang/bgborder/conditionBg/condition\t战斗力大于0才可加入");

                // Setting the notice without typing a new one keeps the notice.
                p.Click(Pop + "ManageGang/bgborder/setNoticebtn");
                p.WaitFor("label=\"设置成功\"");
                Assert.Equal("欢迎加入飞鹰帮", gang.Notice);
                p.WaitGone("label=\"设置成功\"");

                // The join power condition is a number.
                p.Type(Pop + "ManageGang/bgborder/conditionBg/condition", "很强");
                p.Click(Pop + "ManageGang/bgborder/setconditionbtn");
                p.WaitFor("label=\"战斗力力需为大于0的数字\"");
                p.Type(Pop + "ManageGang/bgborder/conditionBg/condition", "500");
                p.Click(Pop + "ManageGang/bgborder/setconditionbtn");
                p.WaitFor("label=\"设置成功\"");
                p.WaitFor(Pop + "ManageGang/bgborder/conditionBg/condition\t战斗力大于500才可加入");
                Assert.Equal(500, gang.Power);

                // The notice.
                p.Type(Pop + "ManageGang/bgborder/manageNoticeBg/manageNotice", "傻逼");
                p.Click(Pop + "ManageGang/bgborder/setNoticebtn");
                p.WaitFor("label=\"帮会公告中含有敏感词\"");
                p.Type(Pop + "ManageGang/bgborder/manageNoticeBg/manageNotice", "今晚一起打首领");
                p.Click(Pop + "ManageGang/bgborder/setNoticebtn");
                p.WaitFor("UI Root/gang/ganginfo/noticebg/notice\t公告:今晚一起打首领");
                Assert.Equal("今晚一起打首领", gang.Notice);
            }
        }

        /// <summary>
        /// Polls both players until each has shown its text (a float text lasts ~3 s, and the
        /// background fights' own floats replace it).
        /// </summary>
        private static void BothShow(PlayerSession a, string aText, PlayerSession b, string bText)
        {
            var seenA = false;
            var seenB = false;
            for (var i = 0; i < 60 && !(seenA && seenB); i++)
            {
                seenA = seenA || a.Find("label=\"" + aText + "\"").Count > 0;
                seenB = seenB || b.Find("label=\"" + bText + "\"").Count > 0;
                a.Wait(0.1);
            }
            Assert.True(seenA, aText);
            Assert.True(seenB, bText);
        }

        /// <summary>The member box of the second row of the member list (the other member).</summary>
        private static void OpenOtherMember(PlayerSession p, string name)
        {
            // The member list stays up under the member's box: close it to see the new places.
            if (p.Find("UI Root/gangmemberpop/close").Count > 0)
            {
                p.Click("UI Root/gangmemberpop/close");
            }
            p.Click("UI Root/gang/membersbtn");
            p.WaitFor("UI Root/gangmemberpop/memberpanel/item2/border/contentbg/label2" + "\t" + name);
            p.Click("UI Root/gangmemberpop/memberpanel/item2/border");
            p.WaitFor(Pop + "memberpopbox/bgborder/memberBg/memname" + "\t" + name);
        }

        [Fact]
        public void DeputyRemovedThenLeadershipHandedOverThenKicked()
        {
            var gang = _server.MakeGang("gang_r0", "长风帮");
            var leader = _server.World.Find("gang_r0");
            var member = _server.Join("gang_r1", gang);
            using (var l = _server.LoggedIn("gang_r0"))
            using (var m = _server.LoggedIn("gang_r1"))
            {
                OpenGang(l);
                OpenGang(m);
                // The member keeps the member list open: a change of place reloads it.
                m.Click("UI Root/gang/membersbtn");
                Action<string> place = text =>
                {
                    for (var i = 0; i < 50 && !m.Find(Row(m, "UI Root/gangmemberpop/", "gang_r1") + "/border/contentbg/label4")[0].Contains(text); i++)
                    {
                        m.Wait(0.2);
                    }
                    Assert.Contains(text, m.Find(Row(m, "UI Root/gangmemberpop/", "gang_r1") + "/border/contentbg/label4")[0]);
                };

                // Appoint a deputy, remove it; the member is told each time.
                OpenOtherMember(l, "gang_r1");
                Assert.NotEmpty(l.Find(Pop + "memberpopbox/bgborder/kickout"));
                l.Click(Pop + "memberpopbox/bgborder/appointDeputy");
                BothShow(l, "设置副帮主成功", m, "您已被提升为副帮主");
                place("label=\"副帮主\"");
                Assert.Equal(2, member.GangRight);
                OpenOtherMember(l, "gang_r1");
                l.Click(Pop + "memberpopbox/bgborder/removeDeputy");
                BothShow(l, "解除副帮主成功", m, "您已被解除副帮主");
                place("label=\"帮众\"");
                Assert.Equal(3, member.GangRight);

                // Hand the leadership over to a deputy.
                OpenOtherMember(l, "gang_r1");
                l.Click(Pop + "memberpopbox/bgborder/appointDeputy");
                BothShow(l, "设置副帮主成功", m, "您已被提升为副帮主");
                OpenOtherMember(l, "gang_r1");
                l.Click(Pop + "memberpopbox/bgborder/appointLeader");
                BothShow(l, "移交帮主成功", m, "您已被提升为帮主");
                place("label=\"帮主\"");
                Assert.Equal(1, member.GangRight);
                Assert.Equal(3, leader.GangRight);

                // The new leader kicks the old one out, who goes back to the gang list.
                OpenOtherMember(m, "gang_r0");
                m.Click(Pop + "memberpopbox/bgborder/kickout");
                BothShow(m, "踢人成功", l, "您已被踢出帮会");
                l.WaitFor(Pre + "createbtn");
                Assert.Equal(0, leader.Client.GangId);
            }
        }

        [Fact]
        public void BossOpenedStruckRankedUntilItsTimeEnds()
        {
            var gang = _server.MakeGang("gang_b0", "铁血帮");
            var leader = _server.World.Find("gang_b0");
            var member = _server.Join("gang_b1", gang);
            lock (_server.World.Lock)
            {
                World.BossCounts(gang);
                gang.BossDayMax = 1;
            }
            using (var l = _server.LoggedIn("gang_b0"))
            using (var m = _server.LoggedIn("gang_b1"))
            {
                OpenGang(l);
                OpenGang(m);

                // The leader opens the raid (free this week), gets silver for it and hits the
                // boss; the member online is told and joins it.
                l.Click(Boss + "_bossSet/battle#0");
                l.Confirm("本次为免费次数");
                l.WaitFor("label=\"获得了银两*20000\"");
                var hit = leader.Client.Self.Power;
                l.WaitFor(Boss + "_bossStart/dmg\t-" + hit);
                l.WaitFor(Boss + "_bossStart/HP/HPlabel\t/5000000");
                m.WaitFor(Boss + "_bossStart/dmg\t-" + member.Client.Self.Power);
                Assert.True(gang.BossOn);
                Assert.Equal(0, gang.BossWeekFree);

                // A strike costs 20 元宝 and hits for 24.
                l.Click(Boss + "_bossStart/battle#1");
                l.Confirm("是否花费20元宝进行一次强击");
                l.WaitFor(Boss + "_bossStart/t1#1\t强击：1/5");
                l.WaitFor(Boss + "_bossStart/dmg\t-" + (24 * hit));
                Assert.Equal(980, leader.Client.Money);

                // The damage ranking, whole on each member's hit: both fighters in each one's.
                l.Click(Boss + "_bossStart/battle#0");
                l.WaitFor("UI Root/gangRankPop/memberpanel/item1/border/contentbg/label2\tgang_b0");
                l.WaitFor("UI Root/gangRankPop/memberpanel/item2/border/contentbg/label2\tgang_b1");
                l.WaitFor("UI Root/gangRankPop/lv\t我的排名:1");
                l.Click("UI Root/gangRankPop/Closed");
                m.Click(Boss + "_bossStart/battle#0");
                m.WaitFor("UI Root/gangRankPop/memberpanel/item1/border/contentbg/label2\tgang_b0");
                m.WaitFor("UI Root/gangRankPop/memberpanel/item2/border/contentbg/label2\tgang_b1");
                m.WaitFor("UI Root/gangRankPop/lv\t我的排名:2");
                m.Click("UI Root/gangRankPop/Closed");

                // The fighters hit again on their own; at the raid's end (gang-boss seconds) the
                // page goes back, and the day's openings are used up.
                l.WaitFor(Boss + "_bossSet/battle#0", 20);
                Assert.False(gang.BossOn);
                Assert.True(gang.Ranks[member.Client.Id].Hurt > member.Client.Self.Power);
                l.Click(Boss + "_bossSet/battle#0");
                l.WaitFor("label=\"今日挑战次数已用尽\"");
                m.WaitFor(Boss + "_bossSet/battle#0", 5);
                m.Click(Boss + "_bossSet/battle#0");
                m.WaitFor("label=\"只有帮主和副帮主可以开启匈奴入侵\"");
            }
        }
    }
}