/*
 * Plays the character page, the bag and the equipment popups through a PlayerSession against the
 * in-memory World, and checks both the labels on screen and the Client state behind them. Each
 * test makes a character with its own name, because xUnit gives every test of the class the same
 * EquipFixture and so the same World. The test fills the bag or item stacks under World.Lock with
 * Rules helpers, then reaches the home screen through Home, which waits out the login fight. Taps
 * go by scene path or by a "sprite=" or "label=" query. Some changes reach the server with no
 * reply, so those tests poll with Until instead of asserting at once.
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
    /// One server for every test in EquipTests, so these settings hold for all of them and a test
    /// cannot change them for itself.
    /// </summary>
    public class EquipFixture : ServerFixture
    {
        protected override void Configure(Settings settings)
        {
            // Reinforcing succeeds below the row's rate: +1 (100%) succeeds, +2 (95%) fails.
            settings.ReinforceRoll = 97;
            // A large starting purse, so every cost the tests charge (1250 and 600 silver, 6000
            // for a combine) can be paid without topping up.
            settings.StartGold = 100000;
            // One fight at login and no drops, so the bag and the silver stay as the tests set.
            settings.CombatWait = 3600000;
            settings.DropEvery = 1000;
        }
    }

    /// <summary>
    /// The character page, the bag and the equipment popups, each from the home
    /// screen as a person plays them.
    /// </summary>
    public class EquipTests : IClassFixture<EquipFixture>
    {
        /// <summary>
        /// Bottom-bar buttons for the character page and the bag. ItemsTab switches the bag from
        /// equip cells to item cells, where item names such as 宝石 and 宝箱 are listed.
        /// </summary>
        private const string CharTab = "UI Root/bottomBar/b2";
        private const string PackTab = "UI Root/bottomBar/b4";
        private const string ItemsTab = "UI Root/pack/b#2";
        /// <summary>
        /// Shared by all tests, so its World also holds the accounts the other tests made.
        /// </summary>
        private readonly EquipFixture _server;

        public EquipTests(EquipFixture server)
        {
            _server = server;
        }

        /// <summary>An equip (shown with the sprite "equip" + eid) put into the account's bag.</summary>
        private Equip ToBag(Account a, EQUIP_TYPE type, int level, int va, int eid)
        {
            // The server's threads change the same Client, so the bag is written only while
            // holding the world lock.
            lock (_server.World.Lock)
            {
                // Made for the character's own career. The Eid is then overwritten so the cell's
                // sprite ("equip" + Eid) is a value the test chose.
                var e = Rules.NewEquip(type, a.Client.Self.Career, level, va);
                e.Eid = eid;
                Rules.ToBag(a.Client, e);
                return e;
            }
        }

        private void Items(Account a, int id, int count)
        {
            // Adds count more of item id to the character's stacks, under the same lock as the
            // server.
            lock (_server.World.Lock)
            {
                Rules.AddItems(a.Client, id, count);
            }
        }

        private Equip Worn(Account a, EQUIP_TYPE type)
        {
            lock (_server.World.Lock)
            {
                // Reads the equip in the character's slot of that type, under the lock, so the
                // read does not interleave with a server change.
                return a.Client.Self.ESlots[type].Equip;
            }
        }

        /// <summary>Taps the equip cell that shows the sprite (its border, b#0, takes the tap).</summary>
        private static void TapCell(PlayerSession p, string sprite)
        {
            // PathOf gives the path of the node showing the sprite. Cutting at the last '/' gives
            // its cell, and "/b#0" under it is tapped. Example: sprite node "UI
            // Root/char/Go#8/b#1" is tapped through "UI Root/char/Go#8/b#0".
            var path = p.PathOf("sprite=" + sprite);
            p.Click(path.Substring(0, path.LastIndexOf('/')) + "/b#0");
        }

        /// <summary>Taps the item cell under a root (a popup or the bag) that shows the item's name.</summary>
        private static void TapItem(PlayerSession p, string root, string name)
        {
            // Find returns lines of the form "path\tattributes", so the part before the tab is the
            // path. The first path under root is taken and its parent is clicked. If no label
            // matches, First throws and the test fails there.
            var path = p.Find("label=\"" + name + "\"").Select(l => l.Split('\t')[0].Trim()).First(l => l.StartsWith(root));
            p.Click(path.Substring(0, path.LastIndexOf('/')));
        }

        /// <summary>
        /// The player on the home screen, past the one fight it starts at login (whose silver
        /// would otherwise land in the middle of a test); the character counts as past its first
        /// win, which always drops a weapon.
        /// </summary>
        private PlayerSession Home(Account a)
        {
            a.Wins = 1;
            var p = _server.LoggedIn(a.Name);
            try
            {
                // Fights turns above zero once the login fight has been counted. Only then is the
                // player handed back.
                _server.Until(() => a.Fights > 0);
            }
            catch
            {
                // A timed-out wait still closes the session before the error goes on, so no open
                // session is left on the shared server.
                p.Dispose();
                throw;
            }
            return p;
        }

        [Fact]
        public void CharacterPageShowsTheAttributesTheMoreAttributesAndTheSocketLevel()
        {
            var a = _server.MakeCharacter("eqchar");
            lock (_server.World.Lock)
            {
                // The weapon goes straight into the main-hand slot, not through the bag, with gems
                // of level 7, 7 and 6 in its first three sockets. The socket page is then expected
                // to show 7级.
                var weapon = Rules.NewEquip(EQUIP_TYPE.MAIN_HAND, 1, 1, 4);
                weapon.Slots[0].GLv = 7;
                weapon.Slots[1].GLv = 7;
                weapon.Slots[2].GLv = 6;
                a.Client.Self.ESlots[EQUIP_TYPE.MAIN_HAND].Equip = weapon;
            }
            using (var p = Home(a))
            {
                p.Click(CharTab);
                p.WaitFor("label=\"Lv.1\"");
                p.WaitFor("label=\"eqchar\"");
                // The expected texts are built from the character's own attribute and Power
                // values, so the check holds whatever numbers the rules give.
                var self = _server.World.Find("eqchar").Client.Self;
                Assert.Contains(string.Format("label=\"[96ff00]力道:{0}[-]", self.Attrs[AID.STR].GetValue()), p.WaitFor("UI Root/char/col1#0"));
                Assert.Contains(string.Format("label=\"{0}\"", self.Power), p.WaitFor("UI Root/char/power#0"));

                p.ClickOn("sprite=icon24");
                p.WaitFor("label=\"更多属性\"");
                p.WaitFor("Lv.1 eqchar");
                p.ClickOn("sprite=label37", true);

                p.Click("UI Root/char/slots");
                p.WaitFor("label=\"[510800]7级\"");
                p.WaitFor("label=\"[510800]20\"");
                p.WaitFor("label=\"[510800]100\"");
                p.WaitFor("label=\"[005102]200\"");
            }
        }

        [Fact]
        public void WearAllBetterThenChangeOneThenTakeOffUntilTheBagIsFull()
        {
            var a = _server.MakeCharacter("eqwear");
            ToBag(a, EQUIP_TYPE.HELMET, 1, 1, 5101);
            // 5102 and the two rings are set up not to be chosen by the wear-all button, as the
            // asserts after it check.
            ToBag(a, EQUIP_TYPE.MAIN_HAND, 1, 2, 5102).Limit = 2;
            ToBag(a, EQUIP_TYPE.RING, 12, 0, 5103).Score = 0;
            ToBag(a, EQUIP_TYPE.RING, 11, 0, 5104).Score = 0;
            // Leaves the bag nearly full. Taking off 5101 later leaves FreeESlots empty, so the
            // next take-off meets a full bag.
            _server.KeepFree(a, 1);
            using (var p = Home(a))
            {
                p.Click(CharTab);
                p.ClickOn("sprite=label94", true);
                p.WaitFor("sprite=equip5101");
                Assert.Equal(5101, Worn(a, EQUIP_TYPE.HELMET).Eid);
                Assert.NotEqual(5102, Worn(a, EQUIP_TYPE.MAIN_HAND).Eid);
                Assert.NotEqual(5103, Worn(a, EQUIP_TYPE.RING).Eid);

                TapCell(p, "equip1109");
                p.ClickOn("sprite=label61", true);
                // The row path is cut just before "/cell/", which gives the list row whose BtnWear
                // is clicked.
                var row = p.PathOf("sprite=equip5103");
                p.Click(row.Substring(0, row.IndexOf("/cell/")) + "/BtnWear");
                // The character is level 1. The level-12 ring is 11 levels above it and is
                // refused. The level-11 ring, exactly 10 above, is worn next.
                p.WaitFor("label=\"无法装备超过当前等级10级的装备\"");
                row = p.PathOf("sprite=equip5104");
                p.Click(row.Substring(0, row.IndexOf("/cell/")) + "/BtnWear");
                p.WaitFor("UI Root/char/Go#8/b#1\tsprite=equip5104");
                // The cells swap at once; the server takes the change (no reply) a moment later.
                _server.Until(() => Worn(a, EQUIP_TYPE.RING).Eid == 5104);

                TapCell(p, "equip5101");
                p.ClickOn("sprite=label66", true);
                p.WaitFor("sprite=icon34");
                // The take-off counts as done only when all three hold: the helmet slot holds an
                // equip with Eid under 1000, 5101 is listed with an empty HId, and no free bag
                // slot is left.
                _server.Until(() => Worn(a, EQUIP_TYPE.HELMET).Eid < 1000
                    && a.Client.AllESlots.Values.Any(e => e.Equip.Eid == 5101 && e.HId == string.Empty)
                    && a.Client.FreeESlots.Count == 0);

                TapCell(p, "equip5104");
                p.ClickOn("sprite=label66", true);
                // The refusal leaves the ring where it was.
                p.WaitFor("label=\"背包已满,无法脱下\"");
                Assert.Equal(5104, Worn(a, EQUIP_TYPE.RING).Eid);
            }
        }

        [Fact]
        public void ReinforceAtTheRowsCostThenAFailureThenRecastThenTheTopLevel()
        {
            var a = _server.MakeCharacter("eqrein");
            ToBag(a, EQUIP_TYPE.MAIN_HAND, 1, 2, 5201);
            // A helmet already at level 20 gives the top-level texts at the end of the test.
            ToBag(a, EQUIP_TYPE.HELMET, 1, 0, 5202).RLevel = 20;
            // Ten of item 17 pay the reinforce cost: 10 less 3 for +1 leaves the 7 shown on the
            // next row.
            Items(a, 17, 10);
            using (var p = Home(a))
            {
                p.Click(PackTab);
                TapCell(p, "equip5201");
                p.ClickOn("sprite=label53", true);
                p.WaitFor("强化成功率:[005102]100%");
                p.WaitFor("玄晶消耗:3(当前拥有:10)");
                p.WaitFor("银两消耗:1250(当前拥有:");
                var gold = a.Client.Gold;
                // The first reinforce succeeds at 100%. The popup then moves to the +2 row: 95%
                // and 5 per try.
                p.ClickOn("sprite=label60", true);
                p.WaitFor("强化成功率:[005102]95%");
                p.WaitFor("玄晶消耗:5(当前拥有:7)");
                lock (_server.World.Lock)
                {
                    Assert.Equal(1, a.Client.AllESlots.Values.Single(e => e.Equip.Eid == 5201).Equip.RLevel);
                    Assert.Equal(gold - 1250, a.Client.Gold);
                    Assert.Equal(7, a.Client.Items[17].Count);
                }

                // With ReinforceRoll 97 the 95% try fails, and the equip stays at +1.
                p.ClickOn("sprite=label60", true);
                p.WaitFor("label=\"强化失败\"");
                Assert.Equal(1, a.Client.AllESlots.Values.Single(e => e.Equip.Eid == 5201).Equip.RLevel);
                p.ClickOn("sprite=label58", true);
                p.WaitFor("武器 +1");

                p.ClickOn("sprite=label40", true);
                p.WaitFor("消耗银两：[-][1a5b15]600[-]");
                gold = a.Client.Gold;
                p.ClickOn("sprite=label28", true);
                // The recast charge reaches the server without a reply, so Gold is polled until it
                // is down by the 600 shown.
                _server.Until(() => a.Client.Gold == gold - 600);
                p.ClickOn("UI Root/recast/b#2");
                p.WaitFor("武器 +1");

                p.ClickOn("sprite=label37", true);
                // A level-20 equip shows the top-level text, and the reinforce button is refused
                // with a message.
                TapCell(p, "equip5202");
                p.ClickOn("sprite=label53", true);
                p.WaitFor("已强化至最高等级");
                p.ClickOn("sprite=label60", true);
                p.WaitFor("label=\"已强化到最高等级\"");
            }
        }

        [Fact]
        public void InsertAndRemoveGemsThenCombineAndSplitThemWithTheirLimits()
        {
            var a = _server.MakeCharacter("eqgem");
            ToBag(a, EQUIP_TYPE.CLOTH, 1, 4, 5301);
            // In this test item id n is the level-n gem: three of level 1, four of level 3 and one
            // of level 16.
            Items(a, 1, 3);
            Items(a, 3, 4);
            Items(a, 16, 1);
            const string Confirm = "UI Root/GemCombinePop/Go#2";
            using (var p = Home(a))
            {
                p.Click(PackTab);
                TapCell(p, "equip5301");
                p.ClickOn("sprite=label15", true);
                p.Click(p.Find("sprite=icon34").First(l => l.Contains("UI Root/insert/")).Split('\t')[0].Trim());
                p.WaitFor("label=\"选择宝石\"");
                TapItem(p, "UI Root/choseGem/", "3级宝石");
                p.WaitFor("]3级宝石");
                Func<Equip> cloth = () => a.Client.AllESlots.Values.Single(e => e.Equip.Eid == 5301).Equip;
                // Inserting a level-3 gem fills the first socket and takes one from its stack: 4
                // becomes 3.
                _server.Until(() => cloth().Slots[0].GLv == 3 && a.Client.Items[3].Count == 3);

                p.ClickOn("sprite=label47", true);
                p.WaitFor("未镶嵌");
                // Removing puts every socket back to level 0 and the gem back in its stack: 3
                // becomes 4.
                _server.Until(() => cloth().Slots.Sum(g => g.GLv) == 0 && a.Client.Items[3].Count == 4);
                p.Click("UI Root/insert/close");

                p.ClickOn("sprite=label37", true);
                p.Click(ItemsTab);
                p.ClickOn("sprite=label11", true);
                p.WaitFor("label=\"宝石合成\"");
                // "+" raises the count to combine to 1. The label is awaited before confirming so
                // the count is set first.
                p.Click("UI Root/GemCombinePop/b#4/+");
                p.WaitFor("UI Root/GemCombinePop/b#4/Go#4\tlabel=\"1\"");
                var gold = a.Client.Gold;
                p.Click(Confirm);
                p.WaitFor("获得了2级宝石*1");
                // One level-2 gem cost two level-1 gems (3 becomes 1) and 6000 silver.
                Assert.Equal(1, a.Client.Items[1].Count);
                Assert.Equal(1, a.Client.Items[2].Count);
                Assert.Equal(gold - 6000, a.Client.Gold);

                // The level-16 gem is the top level and cannot be combined.
                TapItem(p, "UI Root/GemCombinePop/", "16级宝石");
                p.Click(Confirm);
                p.WaitFor("label=\"已达到最高等级宝石不能继续合成\"");

                p.ClickOn("sprite=label69", true);
                TapItem(p, "UI Root/GemCombinePop/", "3级宝石");
                p.Click("UI Root/GemCombinePop/b#4/+");
                p.WaitFor("UI Root/GemCombinePop/b#4/Go#4\tlabel=\"1\"");
                p.Click(Confirm);
                // Splitting one level-3 gem gives two level-2 gems: level 3 goes from 4 to 3,
                // level 2 from 1 to 3.
                p.WaitFor("获得了2级宝石*2");
                Assert.Equal(3, a.Client.Items[3].Count);
                Assert.Equal(3, a.Client.Items[2].Count);

                // A level-1 gem cannot be split.
                TapItem(p, "UI Root/GemCombinePop/", "1级宝石");
                p.Click(Confirm);
                p.WaitFor("label=\"最低等级宝石不能继续拆分\"");
            }
        }

        [Fact]
        public void SplitWithOnlyFirstLevelGemsFindsNoneToSplit()
        {
            var a = _server.MakeCharacter("eqsplit");
            Items(a, 1, 4);
            using (var p = Home(a))
            {
                p.Click(PackTab);
                p.Click(ItemsTab);
                p.ClickOn("sprite=label11", true);
                p.WaitFor("label=\"宝石合成\"");
                p.ClickOn("sprite=label69", true);
                p.WaitFor("label=\"没有可拆解的宝石\"");
                // The refusal takes no gem, so the stack of four stays.
                Assert.Equal(4, _server.Read(() => a.Client.Items[1].Count));
            }
        }

        [Fact]
        public void ForgeWithAFullBagThenMeltWithAnOrangeThenForgeThenRefreshTheOffer()
        {
            var a = _server.MakeCharacter("eqmelt");
            ToBag(a, EQUIP_TYPE.HELMET, 1, 0, 5401).RLevel = 2;
            ToBag(a, EQUIP_TYPE.CLOTH, 1, 2, 5402);
            ToBag(a, EQUIP_TYPE.SHOE, 1, 4, 5403);
            // No free bag slot, so the first forge is refused with 背包已满.
            _server.KeepFree(a, 0);
            lock (_server.World.Lock)
            {
                // 600 熔炼值 to start, and a preset offer with a known Eid, so the forged ring can be
                // found in the bag later.
                a.Client.Self.ReforgeValue = 600;
                a.Client.Forge = Rules.NewEquip(EQUIP_TYPE.RING, 1, 1, 3);
                a.Client.Forge.Eid = 5404;
            }
            using (var p = Home(a))
            {
                p.ClickOn("sprite=icon97");
                p.WaitFor("UI Root/reforge/Go/Go/Go\tlabel=\"600\"");
                p.ClickOn("sprite=label51", true);
                p.WaitFor("500(当前拥有：600)");
                p.ClickOn("sprite=label90", true);
                p.WaitFor("label=\"背包已满\"");
                p.Click("UI Root/forge/close");

                p.ClickOn("sprite=label42", true);
                var gold = a.Client.Gold;
                p.ClickOn("sprite=label26", true);
                p.WaitFor("熔炉中有橙装，是否继续熔炼");
                p.ClickOn("sprite=label25", true);
                // 10 + 90 + 250 熔炼值, the +2's 玄晶 (2 + 4) with none held before, and half its
                // 银两 (1500).
                p.WaitFor("获得350点熔炼值");
                p.WaitFor("获得6个强化玄晶");
                p.WaitFor("获得1500银两");
                // Confirming the prompt closes the melting popup too (its closing effect runs on
                // a moment before it may open again).
                p.Wait(1);
                p.ClickOn("sprite=icon97");
                // 600 before plus the 350 from melting gives the 950 shown.
                p.WaitFor("UI Root/reforge/Go/Go/Go\tlabel=\"950\"");
                lock (_server.World.Lock)
                {
                    // The three melted equips each free one bag slot.
                    Assert.Equal(3, a.Client.FreeESlots.Count);
                    Assert.Equal(6, a.Client.Items[17].Count);
                    Assert.Equal(gold + 1500, a.Client.Gold);
                }

                p.ClickOn("sprite=label51", true);
                p.ClickOn("sprite=label90", true);
                p.WaitFor("*1[-]");
                lock (_server.World.Lock)
                {
                    // Forging costs the 500 shown earlier: 950 - 500 = 450.
                    Assert.Equal(450, a.Client.Self.ReforgeValue);
                    // The offered ring is now in the bag with an empty HId, and a new offer has
                    // taken its place.
                    Assert.Contains(a.Client.AllESlots.Values, e => e.Equip.Eid == 5404 && e.HId == string.Empty);
                    Assert.NotEqual(5404, a.Client.Forge.Eid);
                }

                p.ClickOn("sprite=label91", true);
                // Each free refresh lowers the shown count by one, 1 then 0. The third refresh
                // asks for 元宝 instead.
                p.WaitFor("UI Root/forge/Go#0\tlabel=\"1\"");
                p.ClickOn("sprite=label91", true);
                p.WaitFor("UI Root/forge/Go#0\tlabel=\"0\"");
                p.ClickOn("sprite=label91", true);
                p.WaitFor("今天免费刷新已用完，是否花费20元宝刷新一次?剩余刷新次数20次");
                p.ClickOn("sprite=label25", true);
                p.WaitFor("label=\"元宝不足\"");
                // The refused paid refresh leaves ReforgeRefresh at 2.
                Assert.Equal(2, a.Client.Self.ReforgeRefresh);
            }
        }

        [Fact]
        public void SellByQualityThenFilterTheBagThenBuyTenSlots()
        {
            var a = _server.MakeCharacter("eqsell");
            ToBag(a, EQUIP_TYPE.HELMET, 1, 0, 5501).RLevel = 1;
            ToBag(a, EQUIP_TYPE.CLOTH, 1, 0, 5502);
            ToBag(a, EQUIP_TYPE.HELMET, 1, 1, 5503);
            lock (_server.World.Lock)
            {
                // Exactly 100 元宝, the price of one slot purchase, so Money ends at 0.
                a.Client.Money = 100;
            }
            using (var p = Home(a))
            {
                p.Click(PackTab);
                p.ClickOn("sprite=label46", true);
                // The sell row is found by its text "白色装备 *2". Its button "b" sits beside that
                // label under the same parent.
                var white = p.PathOf("白色装备 *2");
                var gold = a.Client.Gold;
                p.Click(white.Substring(0, white.LastIndexOf('/')) + "/b");
                // 110 each, and half the +1's 1000; its 2 玄晶 back.
                p.WaitFor("共卖出2件");
                p.WaitFor("获得2个强化玄晶");
                // 110 + 110 for the two whites, plus 500 (half the +1's 1000) gives 720.
                p.WaitFor("获得720银两");
                p.WaitFor("白色装备 *0");
                lock (_server.World.Lock)
                {
                    Assert.Equal(gold + 720, a.Client.Gold);
                    Assert.Equal(2, a.Client.Items[17].Count);
                    Assert.DoesNotContain(a.Client.AllESlots.Values, e => e.Equip.Eid == 5501 || e.Equip.Eid == 5502);
                }
                // With no white equip left, the same button reports that there is nothing to sell.
                p.Click(white.Substring(0, white.LastIndexOf('/')) + "/b");
                p.WaitFor("label=\"没有装备\"");
                p.ClickOn("sprite=label37", true);

                p.ClickOn("sprite=label41", true);
                // The filter leaves only helmets, so the kept 5503 is still shown.
                p.Click("UI Root/equipfiltrate/container/item3_1");
                p.WaitFor("UI Root/pack/b#6/Go\tlabel=\"头盔\"");
                p.WaitFor("sprite=equip5503");

                p.Click("UI Root/pack/cap/Go#1");
                p.WaitFor("需要花费100元宝，您还可以购买2次");
                p.ClickOn("sprite=label25", true);
                p.WaitFor("label=\"购买背包成功，背包空间增加10个\"");
                // Buying ten slots raises the cap from 50 to 60. With 5503 as the one equip left,
                // the label reads 1/60 and 59 slots are free.
                p.WaitFor("UI Root/pack/cap/Go#0\tlabel=\"1/60\"");
                lock (_server.World.Lock)
                {
                    Assert.Equal(60, a.Client.PackCap);
                    Assert.Equal(59, a.Client.FreeESlots.Count);
                    Assert.Equal(0, a.Client.Money);
                }
            }
        }

        [Fact]
        public void TheBagListsMoreKindsOfItemsThanItsFirstHundredCells()
        {
            var a = _server.MakeCharacter("eqkinds");
            // 101 kinds, ids 1001 to 1101, one more than the first hundred cells. The last one's
            // label must still appear.
            for (var id = 1001; id <= 1101; id++)
            {
                Items(a, id, 1);
            }
            using (var p = Home(a))
            {
                p.Click(PackTab);
                p.Click(ItemsTab);
                p.WaitFor("label=\"道具1101\"");
            }
        }

        [Fact]
        public void OpenChestsUntilTheLastThenInspectAnItemAndAnEquip()
        {
            var a = _server.MakeCharacter("eqchest");
            // Two chests, each one opened through the same popup button.
            Items(a, 22, 2);
            Items(a, 17, 5);
            ToBag(a, EQUIP_TYPE.BRACER, 3, 1, 5601);
            using (var p = Home(a))
            {
                p.Click(PackTab);
                p.Click(ItemsTab);
                TapItem(p, "UI Root/pack/", "九州宝箱");
                p.WaitFor("九州宝地挖到的宝箱");
                p.ClickOn("sprite=label134", true);
                // The first chest gives a level-2 gem and 100 Popularity, and one chest is left.
                p.WaitFor("获得了2级宝石*1");
                p.WaitFor("获得了声望*100");
                p.WaitFor("X1");
                Assert.Equal(1, a.Client.Items[22].Count);
                Assert.Equal(1, a.Client.Items[2].Count);

                p.ClickOn("sprite=label134", true);
                p.WaitFor("获得了初级英雄帖*1");
                // Opening the last chest closes the info popup, and the chest no longer shows in
                // the bag.
                Assert.Empty(p.Find("label=\"道具信息\""));
                Assert.Empty(p.Find("label=\"九州宝箱\""));
                Assert.Equal(0, a.Client.Items[22].Count);
                // Two chests at 100 each give 200 Popularity.
                Assert.Equal(200, a.Client.Self.Popularity);

                TapItem(p, "UI Root/pack/", "强化玄晶");
                p.WaitFor("强化装备所需的材料");
                p.ClickOn("sprite=label37", true);
                // b#1 is clicked before tapping the bracer's equip cell.
                p.Click("UI Root/pack/b#1");
                TapCell(p, "equip5601");
                p.WaitFor("3级 护腕");
                p.WaitFor("装备评分: ");
            }
        }
    }
}
