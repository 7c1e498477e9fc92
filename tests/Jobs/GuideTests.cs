using System.Collections.Generic;
using System.Linq;
using Assets.Game.Prototype;
using ServerStub;
using Tests.Support;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// The new-player guide (GuidesPop from Self.Guide1, its end saved with
    /// 681) and the feature guides that a level opens.
    /// </summary>
    public class GuideTests : IClassFixture<ServerFixture>
    {
        private const string Guide = "UI Root/GuidesPop";
        private const string Ok = Guide + "/introbox/bgborder/ok";
        private const string Title = Guide + "/introbox/bgborder/title";
        private const string Cur = Guide + "/Cur";
        private readonly ServerFixture _server;

        public GuideTests(ServerFixture server)
        {
            _server = server;
        }

        /// <summary>Waits for the guide's step to show, then taps its highlighted copy.</summary>
        private static void Step(PlayerSession p, string shows)
        {
            p.WaitFor(shows, 30);
            p.Click(Cur);
        }

        [Fact]
        public void TheNewPlayerGuideRunsToTheBossFightAndIsNotShownAgain()
        {
            var account = _server.MakeCharacter("guide01", 3);
            account.Client.Self.Guide1 = 0;
            var starter = account.Client.Self.ESlots[EQUIP_TYPE.MAIN_HAND].Equip.Guid;
            using (var p = _server.LoggedIn("guide01"))
            {
                // The notice first; closing it starts the guide.
                p.WaitFor("欢迎来到江湖！（本机服务器）");
                p.Click("UI Root/Notice/Closed");
                // Enter game, then combat: the combat tab's copy (or the first fight's end, which
                // may come first, opens the tab), then its intro. A person answers what shows.
                var seen = new List<string>();
                p.WaitFor(Title + "\tlabel=\"游戏提示\"");
                for (var i = 0; i < 150 && p.Find("label=\"穿上装备才能提升实力哦！\"").Count == 0; i++)
                {
                    var title = p.Find(Title);
                    if (title.Count > 0)
                    {
                        seen.Add(title[0].Split('"')[1]);
                        p.Do("click " + Ok);
                    }
                    else if (p.Find("label=\"让我们开始战斗吧！\"").Count > 0)
                    {
                        seen.Add("让我们开始战斗吧！");
                        p.Do("click " + Cur);
                    }
                    p.Wait(0.2);
                }
                Assert.Equal(new[] { "游戏提示", "挂机介绍" }, seen.Where(t => t != "让我们开始战斗吧！").Distinct());

                // Equip change: the character tab, the main-hand cell, 更换, the wear button.
                Step(p, "label=\"穿上装备才能提升实力哦！\"");
                p.WaitFor("label=\"一把趁手兵器决定命运哦！\"");
                p.Click(Cur + "/b#0");
                p.ClickOn("sprite=label61", true);
                p.WaitFor(Cur + "/l\tsprite=label29");
                Assert.Equal(0, account.Client.Self.Guide1);
                p.Click(Cur);

                // Fight boss: the combat tab, the map button, the maps' intro, the first boss.
                p.WaitFor("label=\"去江湖磨砺一下吧！\"");
                _server.Until(() => account.Client.Self.ESlots[EQUIP_TYPE.MAIN_HAND].Equip.Guid != starter);
                p.Click(Cur);
                Step(p, "label=\"江湖有风险，实力是王道！\"");
                p.WaitFor(Title + "\tlabel=\"切换地图介绍\"");
                Assert.Equal(0, account.Client.Self.Guide1);
                p.Click(Ok);
                Step(p, "label=\"挑战首领可以获得极品装备哦！\"");
                p.WaitGone(Guide);
                p.Until(() => account.Client.Self.BossCount == Rules.DayBossCount - 1);
                Assert.Equal(4, account.Client.Self.Guide1);
            }

            using (var p = _server.LoggedIn("guide01"))
            {
                p.Wait(5);
                Assert.Empty(p.Find(Guide));
                Assert.Empty(p.Find("UI Root/Notice"));
            }
        }

        [Fact]
        public void TheSkillPvpAndMercenaryGuidesOpenAtLevel15()
        {
            // A level-15 character whose sequences lack its first skill (3001), so the skill
            // guide walks all three of them.
            var account = _server.MakeCharacter("guide02", 3);
            var self = account.Client.Self;
            self.Level = 15;
            self.NormalSeq = new List<int> { 3002 };
            self.BossSeq = new List<int> { 3002 };
            self.PvpSeq = new List<int> { 3002 };
            using (var p = _server.LoggedIn("guide02", guides: true))
            {
                // Skill: its home button, then for each sequence its tab, the change button, the
                // first skill's mark and the save button.
                Step(p, "label=\"有武功才能横着走！\"");
                Step(p, "label=\"地图挂机技能设置在这里哦！\"");
                foreach (var tab in new[] { string.Empty, "label=\"首领挑战技能设置在这里哦\"", "label=\"比武战斗技能设置在这里哦\"" })
                {
                    if (tab.Length > 0)
                    {
                        Step(p, tab);
                    }
                    Step(p, Cur + "/l\tsprite=label8");
                    Step(p, Cur + "/s");
                    Step(p, Cur + "/l\tsprite=label18");
                }
                p.WaitGone(Guide);
                p.Until(() => self.PvpSeq.Contains(3001));
                Assert.Equal(new[] { 3001, 3002 }, self.NormalSeq.OrderBy(i => i));
                Assert.Equal(new[] { 3001, 3002 }, self.BossSeq.OrderBy(i => i));

                // Pvp, at the next update: the arena button opens the arena and its intro.
                Step(p, "label=\"展现你实力的时候到了！\"");
                p.WaitFor(Title + "\tlabel=\"比武介绍\"");
                p.Click(Ok);

                // Mercenary: its tab, the intro, recruiting once, back twice, the first slot and
                // the top recruit's button.
                Step(p, "label=\"行走江湖岂能无同伴！\"");
                p.WaitFor(Title + "\tlabel=\"门客介绍\"");
                p.Click(Ok);
                Step(p, "label=\"门客就在这里！\"");
                Step(p, "label=\"我们来招募一次吧！\"");
                Step(p, Cur + "/l\tsprite=label113");
                p.Wait(0.5);
                p.Click(Cur);
                Step(p, "label=\"带上门客一起闯江湖！\"");
                Step(p, Cur + "/l\tsprite=label29");
                p.WaitGone(Guide);
                p.Until(() => !string.IsNullOrEmpty(account.Client.MerA));
            }
        }

        [Fact]
        public void ASetFirstSkillEndsTheSkillGuideAndLostBossFightsBringQuickCombatThenMarket()
        {
            // Level 5 with the first skill already set; the tenth map's boss is open and too strong.
            var account = _server.MakeCharacter("guide03", 3);
            account.Client.Self.Level = 5;
            account.Client.TopMap = 10;
            using (var p = _server.LoggedIn("guide03", guides: true))
            {
                Step(p, "label=\"有武功才能横着走！\"");
                Step(p, "label=\"地图挂机技能设置在这里哦！\"");
                Step(p, Cur + "/l\tsprite=label8");
                p.WaitFor("label=\"更换技能\"");
                p.WaitGone(Guide);
                p.ClickOn("sprite=label13", true);

                // The first lost boss fight: quick combat's intro, then its button.
                p.Click("UI Root/bottomBar/b3");
                p.ClickOn("sprite=label68", true);
                p.Click("UI Root/map/sv/m#9/b#1");
                p.WaitFor("label=\"点击快速战斗按钮可以使您立即获得2小时的战斗收益，来快速提升自己的实力！\"", 30);
                p.Click(Ok);
                Step(p, "label=\"装备、经验、银两快快来！\"");
                p.WaitFor("是否消耗30元宝进行一次快速战斗2小时");
                p.Click("UI Root/message/b#4");

                // The second: the market's intro, then its tab.
                p.ClickOn("sprite=label68", true);
                p.Click("UI Root/map/sv/m#9/b#1");
                p.WaitFor("label=\"主页的集市里有大量比你现在的装备更好的装备，赶紧去看看吧！\"", 30);
                p.Click(Ok);
                Step(p, "label=\"好宝贝集市造！\"");
                p.WaitFor("UI Root/market/title\tlabel=\"集市\"");
                p.WaitGone(Guide);
                Assert.Equal(Rules.DayBossCount - 2, account.Client.Self.BossCount);
                Assert.Equal(1, account.Client.Map);
            }
        }
    }
}
