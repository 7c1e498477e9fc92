/*
 * Plays the mercenary and skill screens through a logged-in client session, then checks the
 * server-side account state. The fixture starts every character at level 15 with 100000 silver.
 * Each test first seeds its account before logging in: mercenaries through Give, plus items, gold,
 * slot choices and free bag space. UI steps find elements by path, sprite or label text. Server
 * values are read through _server.Read or _server.Until, or under World.Lock, while the session
 * runs. All tests share one fixture world, so each makes a character under its own name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Prototype;
using ServerStub;
using Tests.Support;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// Characters start at level 15, where the mercenaries open (the second company slot needs
    /// 50), with silver for 传功 and 领悟.
    /// </summary>
    public class SkillsFixture : ServerFixture
    {
        protected override void Configure(Settings settings)
        {
            settings.StartLevel = 15;
            settings.StartGold = 100000;
        }
    }

    /// <summary>
    /// Skill sequences, recruiting, the company slots, 传功 and 领悟,
    /// each from the start as a person plays it.
    /// </summary>
    public class SkillsTests : IClassFixture<SkillsFixture>
    {
        /// <summary>
        /// Page is the mercenary screen's root. Detail is the slot-detail group that holds the
        /// company, equip, 传功 (Go#19), 领悟 (Go#20) and remove (Go#21) buttons.
        /// </summary>
        private const string Page = "UI Root/mercenary/b/";
        private const string Detail = Page + "g1/Go#2/";
        private readonly SkillsFixture _server;

        public SkillsTests(SkillsFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// A mercenary given by the test's own call, at the player's level.
        /// </summary>
        private Mercenary Give(Account account, int qlv, int quality, int rlevel = 0, int rexp = 0)
        {
            // The later Mercenaries.Count asserts include every Give call, so each call leaves one
            // more mercenary on the account.
            var mer = Rules.NewMercenary(account, _server.World.Config, qlv);
            mer.Quality = quality;
            mer.RLevel = rlevel;
            mer.RExp = rexp;
            // Runs after the three overrides, so anything it derives from quality, RLevel or RExp
            // sees the values the test chose.
            Rules.UpdateMercenary(mer);
            return mer;
        }

        [Fact]
        public void ChooseTheBossSkillsThenRaiseOnesPriority()
        {
            var account = _server.MakeCharacter("skill01");
            account.Client.Self.Level = 20;
            using (var p = _server.LoggedIn("skill01"))
            {
                // PathOf turns a sprite match into a full path, so the click lands on the element
                // that holds the skill icon.
                p.Click(p.PathOf("sprite=icon103"));
                p.WaitFor("label=\"技  能\"");
                // Dropping "/l" from the label sprite's path gives its parent button, which is
                // what takes the click; the same trick picks the change and save buttons below.
                p.Click(p.PathOf("sprite=label27").Replace("/l", string.Empty));
                p.Click(p.PathOf("sprite=label8").Replace("/l", string.Empty));
                p.WaitFor("label=\"更换技能\"");
                // Level 20 holds two skills: 烈火刀 and 圣火令 are ticked; 乾坤大挪移 replaces 圣火令.
                p.Click("UI Root/changeSkill/sv/si#1/active/mark");
                p.Click("UI Root/changeSkill/sv/si#2/active/mark");
                p.Click(p.PathOf("sprite=label18").Replace("/l", string.Empty));
                // The save round-trips to the server, so the test polls BossSeq instead of
                // asserting at once.
                _server.Until(() => account.Client.Self.BossSeq.SequenceEqual(new[] { 1001, 1003 }));
                p.WaitFor("UI Root/skill/p2/s2#1/active/b#0/name\t乾坤大挪移");
                // NormalSeq keeps its own two skills, showing that the change touched only the
                // boss sequence.
                Assert.Equal(new List<int> { 1001, 1002 }, _server.Read(() => account.Client.Self.NormalSeq));

                // The second row's up arrow puts it first.
                p.Click("UI Root/skill/p2/s2#1/active/img#1");
                // The up arrow swaps the two entries, so 1003 moves ahead of 1001.
                _server.Until(() => account.Client.Self.BossSeq.SequenceEqual(new[] { 1003, 1001 }));
                p.WaitFor("UI Root/skill/p2/s2#0/active/b#0/name\t乾坤大挪移");
            }
        }

        [Fact]
        public void RecruitFreeThenWithATicketThenWithoutOne()
        {
            var account = _server.MakeCharacter("recruit01");
            // One low ticket is seeded so that the paid draw after the free one has something to
            // spend.
            Rules.AddMerItems(account.Client, Rules.LowTicketId, 1);
            using (var p = _server.LoggedIn("recruit01"))
            {
                p.Click("UI Root/bottomBar/b5");
                p.Click(p.PathOf("sprite=icon124"));
                p.WaitFor("label=\"[00FF00]今日可免费招募 [ffd801]5 [00FF00]次\"");
                p.WaitFor(Page + "g2/low\tlabel=\"1\"");

                p.Click(Page + "g2/Go#1/Go#0");
                p.WaitFor(Page + "g3/aa#0/1");
                Assert.Empty(p.Find(Page + "g3/aa#1/1"));
                p.WaitFor("label=\"[00FF00]今日可免费招募 [ffd801]4 [00FF00]次\"");
                // After a free draw its button shows a countdown, which matches a value starting
                // with 9: followed by digits.
                Assert.Matches("label=\"9:[0-9]+\"", p.WaitFor(Page + "g2/Go#1/time"));
                Assert.Equal(1, _server.Read(() => account.Client.Mercenaries.Count));

                // The free draw waits for its cooldown: the next costs a 初级英雄帖, after a prompt.
                p.Click(Page + "g3/Go#4");
                p.Click(Page + "g2/Go#1/Go#0");
                p.WaitFor("label=\"[510800]是否花费初级英雄帖进行一次招募？\"");
                p.Click("UI Root/message/b#3");
                _server.Until(() => account.Client.Mercenaries.Count == 2);
                // The ticket count drops from 1 to 0, so the next ticket draw must fail.
                p.WaitFor(Page + "g3/low1\tlabel=\"0\"");

                p.Click(Page + "g3/Go#4");
                p.Click(Page + "g2/Go#1/Go#0");
                // Replacing "content" with "b#3" in the prompt label's path reaches the same
                // confirm button that was clicked as UI Root/message/b#3 above.
                p.Click(p.PathOf("label=\"[510800]是否花费初级英雄帖进行一次招募？\"").Replace("content", "b#3"));
                p.WaitFor("label=\"初级英雄帖不足\"");
                Assert.Equal(2, _server.Read(() => account.Client.Mercenaries.Count));
            }
        }

        [Fact]
        public void RecruitTenForYuanbaoThenOneFreeThenOnePaidThenShort()
        {
            var account = _server.MakeCharacter("recruit02");
            // 3000 元宝 pays for one ten-draw at 2700, which leaves 300 for exactly one single paid
            // draw later.
            account.Client.Money = 3000;
            using (var p = _server.LoggedIn("recruit02"))
            {
                p.Click("UI Root/bottomBar/b5");
                p.Click(p.PathOf("sprite=icon124"));
                p.Click(Page + "g2/Go#3/Go#0");
                p.WaitFor("label=\"[510800]是否花费2700元宝进行十连招募？\"");
                p.Click("UI Root/message/b#3");
                p.WaitFor(Page + "g3/aa#9/1");
                // Each paid recruit brings a 菩提果; the tenth since the last orange one is orange.
                p.WaitFor("label=\"恭喜你获得\"");
                Assert.Equal(10, p.Find("label=\"菩提果\"").Count);
                // 3000 − 2700 = 300.
                Assert.Equal(300, _server.Read(() => account.Client.Money));
                Assert.Equal(10, _server.Read(() => account.Client.Items[Rules.PtgId].Count));
                Assert.Contains(_server.Read(() => account.Client.Mercenaries.Values.ToList()), m => m.QLv == 4);
                // This pins the counter that goes with the label below, which says one more draw
                // guarantees an orange.
                Assert.Equal(9, _server.Read(() => account.F10000));
                p.WaitFor("label=\"再招募 [ffd801]1 [ffffff]次,必定获得 [ffd801]橙色门客\"");
                // Tapping the 菩提果 entry's parent (its path without /lv) dismisses the reward
                // display.
                p.Click(p.PathOf("label=\"菩提果\"").Replace("/lv", string.Empty));

                // One at a time: free at first, then 300 元宝 after a prompt, then too few 元宝.
                p.Click(Page + "g3/Go#4");
                p.Click(Page + "g2/Go#3/Go#1");
                _server.Until(() => account.Client.Mercenaries.Count == 11);
                // The first single draw is free, so money stays at 300.
                Assert.Equal(300, _server.Read(() => account.Client.Money));
                p.Click(Page + "g3/Go#4");
                p.Click(Page + "g2/Go#3/Go#1");
                p.Click(p.PathOf("label=\"[510800]是否花费300元宝进行一次招募？\"").Replace("content", "b#3"));
                _server.Until(() => account.Client.Mercenaries.Count == 12);
                // 300 − 300 = 0, so the third single draw below is refused with 元宝不足.
                Assert.Equal(0, _server.Read(() => account.Client.Money));
                p.Click(Page + "g3/Go#4");
                p.Click(Page + "g2/Go#3/Go#1");
                p.Click(p.PathOf("label=\"[510800]是否花费300元宝进行一次招募？\"").Replace("content", "b#3"));
                p.WaitFor("label=\"元宝不足\"");
                Assert.Equal(12, _server.Read(() => account.Client.Mercenaries.Count));
            }
        }

        [Fact]
        public void PutInSlotARestThenBrowseAndSlotBNeedsLevel50()
        {
            var account = _server.MakeCharacter("company01");
            // Quality 75 against 30 puts mer first in the picker, so intro#0 selects it.
            var mer = Give(account, 3, 75);
            Give(account, 1, 30);
            using (var p = _server.LoggedIn("company01"))
            {
                p.Click("UI Root/bottomBar/b5");
                p.Click(Page + "g1/Go#3");
                p.WaitFor("label=\"门客选择\"");
                p.Click("UI Root/changeMer/sv/intro#0/");
                _server.Until(() => account.Client.MerA == mer.Id);
                // Trim strips surrounding whitespace before the prefix check, which confirms that
                // the 0/15 power-level label sits inside the slot detail.
                Assert.StartsWith(Detail, p.WaitFor("label=\"[d31100]功力等级: [e8b500]0/15\"").Trim());
                p.WaitFor(Detail + "Go#3\tlabel=\"" + mer.Name + "\"");

                p.Click(Page + "g1/Go#4");
                // The character is level 15, below the 50 that slot B needs, so MerB stays empty.
                p.WaitFor("label=\"需要50级才能装备第二个门客\"");
                Assert.Equal(string.Empty, _server.Read(() => account.Client.MerB));

                p.Click(Detail + "Go#21");
                _server.Until(() => account.Client.MerA == string.Empty);
                // Once the slot is emptied, its A/1 element goes away and the detail falls back to
                // a bare attack label.
                Assert.Empty(p.Find(Page + "g1/A/1"));
                p.WaitFor("label=\"[d31100]攻击力 \"");

                // The owned list, best first; a tap shows the details.
                p.Click(Page + "g1/Go#0");
                var icon = p.PathOf("label=\"" + mer.Name + "\"");
                // The owned list lives under g4, one m# entry per mercenary.
                Assert.StartsWith(Page + "g4/m#", icon);
                p.Click(icon.Substring(0, icon.LastIndexOf('/')));
                p.WaitFor("LV.15 " + mer.Name);
            }
        }

        [Fact]
        public void EquipAMercenaryThenItsPageShowsItsNewPower()
        {
            var account = _server.MakeCharacter("merequip01");
            var mer = Give(account, 2, 50);
            account.Client.MerA = mer.Id;
            var weapon = Rules.NewEquip(EQUIP_TYPE.MAIN_HAND, mer.Career, 15, 2);
            // Eid 5901 gives the weapon the sprite name equip5901, which is how its bag row is
            // found.
            weapon.Eid = 5901;
            Rules.ToBag(account.Client, weapon);
            // Read before login, while no session touches the mercenary.
            var before = mer.Power;
            using (var p = _server.LoggedIn("merequip01"))
            {
                // The empty main-hand cell opens the bag's weapons for the mercenary's career.
                p.Click("UI Root/bottomBar/b5");
                p.WaitFor(Detail + "Go#6\tlabel=\"" + before + "\"");
                p.Click(Detail + "Go#12/b#0");
                var row = p.PathOf("sprite=equip5901");
                // Cutting the row path at "/cell/" and appending "/BtnWear" reaches that row's
                // wear button.
                p.Click(row.Substring(0, row.IndexOf("/cell/")) + "/BtnWear");
                _server.Until(() => mer.ESlots[EQUIP_TYPE.MAIN_HAND].Equip.Eid == 5901);
                var after = _server.Read(() => mer.Power);
                // The weapon must raise Power, and the detail page must then show the new value.
                Assert.True(after > before);
                p.WaitFor(Detail + "Go#6\tlabel=\"" + after + "\"");
            }
        }

        [Fact]
        public void LearnNeedsPowerLevelThenInheritRaisesItThenLearn()
        {
            var account = _server.MakeCharacter("inherit01");
            var mer = Give(account, 2, 50);
            // A fresh sacrifice with RExp 545. With its own 5, that comes to the 550 功力 experience
            // that gives level 10.
            var food = Give(account, 0, 10, 0, 545);
            account.Client.MerA = mer.Id;
            // Five 菩提果 are seeded; the later assert that none remain shows that one 领悟 uses all
            // five.
            Rules.AddMerItems(account.Client, Rules.PtgId, 5);
            using (var p = _server.LoggedIn("inherit01"))
            {
                p.Click("UI Root/bottomBar/b5");
                p.Click(Detail + "Go#20");
                p.WaitFor("label=\"门客领悟\"");
                p.Click("UI Root/learn/b#4");
                p.WaitFor("label=\"功力等级不足\"");
                p.Click("UI Root/learn/close");

                // 传功: the sacrifice's 5 + 545 功力 experience make 功力 level 10, for 1500 silver.
                p.Click(Detail + "Go#19");
                p.WaitFor("label=\"门客传功\"");
                // The first candidate cell opens the picker, and intro#0 is food, the only other
                // mercenary.
                p.Click("UI Root/inherit/cand/Go#0/2");
                p.Click("UI Root/changeMer/sv/intro#0/");
                p.WaitFor("UI Root/inherit/cost\t1500");
                p.Click("UI Root/inherit/Go#6");
                p.WaitFor("label=\"[a0e4c2]10/[f6c100]15\"");
                Assert.False(_server.Read(() => account.Client.Mercenaries.ContainsKey(food.Id)));
                // The sacrifice is gone and its experience has raised the target's RLevel to 10.
                Assert.Equal(10, _server.Read(() => account.Client.Mercenaries[mer.Id].RLevel));
                p.Click("UI Root/inherit/close");

                p.Click(Detail + "Go#20");
                p.Click("UI Root/learn/b#4");
                p.WaitFor("label=\"[bd59fc]初窥门径\"");
                Assert.Equal(1, _server.Read(() => account.Client.Mercenaries[mer.Id].LLevel));
                Assert.Equal(0, _server.Read(() => account.Client.Items[Rules.PtgId].Count));
            }
        }

        [Fact]
        public void InheritChecksAFullPowerLevelThenTheSilver()
        {
            var account = _server.MakeCharacter("inherit02");
            // RLevel 15 is the top of the 0/15 range, so 传功 into this one is refused as full.
            var full = Give(account, 3, 70, 15);
            var next = Give(account, 4, 99);
            Give(account, 3, 65);
            account.Client.MerA = full.Id;
            // With zero silver, 传功 into the next target fails on cost.
            account.Client.Gold = 0;
            using (var p = _server.LoggedIn("inherit02"))
            {
                p.Click("UI Root/bottomBar/b5");
                p.Click(Detail + "Go#19");
                p.Click("UI Root/inherit/cand/Go#0/2");
                p.Click("UI Root/changeMer/sv/intro#0/");
                p.Click("UI Root/inherit/Go#6");
                p.WaitFor("label=\"当前功力等级已满\"");
                p.Click("UI Root/inherit/close");

                p.Click(Detail + "Go#21");
                p.Click(Page + "g1/Go#3");
                p.Click("UI Root/changeMer/sv/intro#0/");
                // After full leaves slot A, intro#0 in the picker is next, the quality-99 one.
                _server.Until(() => account.Client.MerA == next.Id);
                p.Click(Detail + "Go#19");
                p.Click("UI Root/inherit/cand/Go#0/2");
                p.Click("UI Root/changeMer/sv/intro#0/");
                p.Click("UI Root/inherit/Go#6");
                p.WaitFor("label=\"银两不足\"");
                // Both refusals leave all three mercenaries in place.
                Assert.Equal(3, _server.Read(() => account.Client.Mercenaries.Count));
            }
        }

        [Fact]
        public void InheritFindsNoOneLeftThenABagTooFullThenConfirmsAnOrangeAndAHigherOne()
        {
            var account = _server.MakeCharacter("inherit03");
            var target = Give(account, 4, 90);
            var armed = Give(account, 1, 30);
            var orange = Give(account, 4, 85);
            var higher = Give(account, 4, 95);
            account.Client.MerA = target.Id;
            account.Client.Gold = 200000;
            // The cheap one holds a weapon, and the bag has no free slot.
            armed.ESlots[EQUIP_TYPE.MAIN_HAND].Equip = Rules.NewEquip(EQUIP_TYPE.MAIN_HAND, armed.Career, 1, 1);
            // No free bag slot, so any sacrifice holding equipment cannot hand it back.
            _server.KeepFree(account, 0);
            const string Ok = "UI Root/ConfirmPop/introbox/bgborder/ok";
            using (var p = _server.LoggedIn("inherit03"))
            {
                // 一键选择 puts all three in; a fourth slot finds no one left.
                p.Click("UI Root/bottomBar/b5");
                p.Click(Detail + "Go#19");
                // 一键选择 fills the three candidate cells with the three non-target mercenaries, so
                // the fourth cell has nobody left to offer.
                p.ClickOn("sprite=label116", true);
                p.Click("UI Root/inherit/cand/Go#3/2");
                p.WaitFor("label=\"无门客可进行传功\"");
                p.WaitFor("label=\"门客传功\"");
                p.Click("UI Root/inherit/close");

                // The list shows the lowest quality first: the armed one's weapon has no room.
                p.Click(Detail + "Go#19");
                // Quality 30 sorts first, so intro#0 is armed, whose weapon has no room.
                p.Click("UI Root/inherit/cand/Go#0/2");
                p.Click("UI Root/changeMer/sv/intro#0/");
                p.Click("UI Root/inherit/Go#6");
                p.WaitFor("label=\"背包已满\"");
                Assert.Equal(4, _server.Read(() => account.Client.Mercenaries.Count));
                p.Click("UI Root/inherit/close");

                // An orange one asks first; confirming goes on (200 功力 experience: level 5).
                p.Click(Detail + "Go#19");
                p.Click("UI Root/inherit/cand/Go#0/2");
                // With armed at intro#0, intro#1 is the quality-85 orange one.
                p.Click("UI Root/changeMer/sv/intro#1/");
                p.Click("UI Root/inherit/Go#6");
                p.WaitFor("label=\"是否消耗橙色品质门客进行传功\"");
                // Confirming the orange prompt goes through with the sacrifice, and its 200
                // experience gives level 5.
                p.Click(Ok);
                _server.Until(() => !account.Client.Mercenaries.ContainsKey(orange.Id));
                p.WaitFor("label=\"[a0e4c2]5/[f6c100]15\"");

                // One of higher quality than the target asks too; confirming goes on (level 8).
                p.Click("UI Root/inherit/cand/Go#0/2");
                // With orange gone, intro#1 is now higher (95), above the target's 90, which
                // brings up the second prompt.
                p.Click("UI Root/changeMer/sv/intro#1/");
                p.Click("UI Root/inherit/Go#6");
                p.WaitFor("label=\"有传功门客品质高于传功者是否继续传功\"");
                p.Click(Ok);
                _server.Until(() => !account.Client.Mercenaries.ContainsKey(higher.Id));
                p.WaitFor("label=\"[a0e4c2]8/[f6c100]15\"");
                // Holding the world lock keeps the count, the key check and RLevel consistent with
                // one another.
                lock (_server.World.Lock)
                {
                    Assert.Equal(2, account.Client.Mercenaries.Count);
                    Assert.True(account.Client.Mercenaries.ContainsKey(armed.Id));
                    Assert.Equal(8, target.RLevel);
                }
            }
        }

        [Fact]
        public void InheritCountsTheHandItemsOfAllTheSacrificesBeforeAnyPrompt()
        {
            var account = _server.MakeCharacter("inherit04");
            var target = Give(account, 2, 50);
            var cheap1 = Give(account, 0, 10);
            var cheap2 = Give(account, 0, 20);
            var orange = Give(account, 4, 40);
            account.Client.MerA = target.Id;
            // Each cheap one holds a weapon, the orange one both hand items; one bag slot is free.
            foreach (var m in new[] { cheap1, cheap2, orange })
            {
                m.ESlots[EQUIP_TYPE.MAIN_HAND].Equip = Rules.NewEquip(EQUIP_TYPE.MAIN_HAND, m.Career, 1, 1);
            }
            orange.ESlots[EQUIP_TYPE.OFF_HAND].Equip = Rules.NewEquip(EQUIP_TYPE.OFF_HAND, orange.Career, 1, 1);
            // Exactly one free slot: it fits a single cheap one's weapon but not the orange one's
            // two hand items.
            _server.KeepFree(account, 1);
            using (var p = _server.LoggedIn("inherit04"))
            {
                // The orange one's two hand items have no room: said before the orange prompt.
                p.Click("UI Root/bottomBar/b5");
                p.Click(Detail + "Go#19");
                p.Click("UI Root/inherit/cand/Go#0/2");
                // The qualities 10, 20 and 40 put the orange one at intro#2.
                p.Click("UI Root/changeMer/sv/intro#2/");
                p.Click("UI Root/inherit/Go#6");
                // This is checked right after the click: the bag error must come before any orange
                // prompt would appear.
                Assert.Empty(p.Find("label=\"是否消耗橙色品质门客进行传功\""));
                p.WaitFor("label=\"背包已满\"");
                p.Click("UI Root/inherit/close");

                // The two cheap ones fit one by one, not together; the client keeps both.
                p.Click(Detail + "Go#19");
                p.Click("UI Root/inherit/cand/Go#0/2");
                p.Click("UI Root/changeMer/sv/intro#0/");
                p.Click("UI Root/inherit/cand/Go#1/2");
                p.Click("UI Root/changeMer/sv/intro#0/");
                // The cost for both cheap ones together is 3000 silver.
                p.WaitFor("UI Root/inherit/cost\t3000");
                p.Click("UI Root/inherit/Go#6");
                p.Click("UI Root/inherit/close");
                p.Click(Detail + "Go#19");
                p.ClickOn("sprite=label116", true);
                // 一键选择 adds the orange one as well, which raises the shown cost to 63000.
                p.WaitFor("UI Root/inherit/cost\t63000");
                lock (_server.World.Lock)
                {
                    Assert.Equal(4, account.Client.Mercenaries.Count);
                    // All four mercenaries remain, and the session's errors never included 背包已满,
                    // so neither sacrifice was spent and the server raised no bag error for the
                    // pair.
                    Assert.DoesNotContain("背包已满", account.Session.Errors);
                }
            }
        }
    }
}
