/*
 * Round-trips a fully populated login reply through SerializerHelper and checks it both field by
 * field and byte for byte, then round-trips gang times and feeds in a truncated payload. MakeEquip
 * and MakeLoginRP fill every nested type: equips with their attribute lists, slots keyed by enum
 * and by int, mercenaries, items, null and empty values, and a 64-bit number. The field checks
 * take one value from each nesting level, and serializing the result again covers whatever they
 * skip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every reply the game reads goes through SerializerHelper, so one full login reply must
    /// come back as it was sent, and a payload cut short must give null.
    /// </summary>
    public class SerializerHelperTests
    {
        private static Equip MakeEquip(int eid, EQUIP_TYPE type)
        {
            // Fills every field, including the main attribute and each list, so EA, GSlot and SA
            // are all written and read; eid makes each equip's name and guid distinct.
            return new Equip
            {
                Eid = eid,
                Name = "剑" + eid,
                Type = type,
                Level = 12,
                RLevel = 3,
                Score = 4500,
                MA = new EA { Id = 9, Type = 1, Value = 120 },
                VA = new List<EA> { new EA { Id = 1, Type = 2, Value = 15 }, new EA { Id = 3, Type = 1, Value = 7 } },
                Slots = new List<GSlot> { new GSlot { Id = 2, GLv = 1, Value = 30 } },
                SAttrs = new List<SA> { new SA { ALv = 1, Id = 4, Type = 2, Value = 8 } },
                Guid = "g-" + eid,
                MaxVA = 4,
                IsBest = 1
            };
        }

        private static LoginRP MakeLoginRP()
        {
            // Exp of 12345678901 is above int.MaxValue (2147483647), so it survives only if
            // written as 64 bits. BossSeq is empty rather than null, so an empty list must come
            // back empty. Attribute keys are cast AID values, and one RelE is negative to check
            // the sign.
            var player = new Player
            {
                Id = "p-1",
                Career = 2,
                Gender = 1,
                Level = 35,
                Name = "玩家",
                Power = 98765,
                NextExp = 5000,
                Attrs = new Dictionary<AID, CA> { { (AID)0, new CA { Id = 0, AbsC = 10, RelE = -3 } }, { (AID)9, new CA { Id = 9, AbsP = 250 } } },
                ESlots = new Dictionary<EQUIP_TYPE, ESlot>
                {
                    { EQUIP_TYPE.MAIN_HAND, new ESlot { Id = 1, HId = "h1", Equip = MakeEquip(1001, EQUIP_TYPE.MAIN_HAND) } },
                    { EQUIP_TYPE.RING, new ESlot { Id = 9, HId = "h9", Equip = MakeEquip(1009, EQUIP_TYPE.RING) } }
                },
                Exp = 12345678901L,
                Rank = 17,
                NormalSeq = new List<int> { 101, 102 },
                BossSeq = new List<int>(),
                PvpSeq = new List<int> { 103 },
                VipLevel = 3,
                Sign = "签名",
                CreateTime = "2015-06-01 10:00:00",
                LastGiftTime = "2015-06-02"
            };
            // The mercenary is stored under "m-1", the same key that MerA names.
            var mercenary = new Mercenary
            {
                Id = "m-1",
                Career = 1,
                Level = 30,
                Name = "佣兵",
                Attrs = new Dictionary<AID, CA> { { (AID)7, new CA { Id = 7, AbsC = 500 } } },
                ESlots = new Dictionary<EQUIP_TYPE, ESlot> { { EQUIP_TYPE.HELMET, new ESlot { Id = 3, HId = "m3", Equip = MakeEquip(1003, EQUIP_TYPE.HELMET) } } },
                Quality = 4,
                QLv = 2,
                Skill = 301,
                LevelExp = 900
            };
            // MerB is left null and FreeESlots lists 20, the one key in AllESlots, so a null
            // string and a list that mirrors a dictionary key both have to round-trip.
            var client = new Client
            {
                Id = 42,
                Name = "acc",
                PackCap = 60,
                Map = 5,
                TopMap = 7,
                Gold = 123456,
                Money = 789,
                Self = player,
                AllESlots = new Dictionary<int, ESlot> { { 20, new ESlot { Id = 20, HId = "f20", Equip = MakeEquip(2020, EQUIP_TYPE.SHOE) } } },
                FreeESlots = new List<int> { 20 },
                Mercenaries = new Dictionary<string, Mercenary> { { "m-1", mercenary } },
                Items = new Dictionary<int, Item> { { 7, new Item { Id = 7, Name = "药", Desc = "回血", PType = 1, Price = 50, Count = 3, Guid = "i7" } } },
                MerA = "m-1",
                MerB = null,
                Forge = MakeEquip(3030, EQUIP_TYPE.CLOTH),
                BuyItem1 = new List<Item> { new Item { Id = 8, Name = "石", Count = 1 } },
                Sell2 = 5,
                GangId = 11,
                LoginTime = "2015-06-03 08:00:00"
            };
            return new LoginRP { SessionId = "s-1", Client = client, R10Left = 600L, R100Left = 86400L, Free10 = 1, OfflineCombat = 2 };
        }

        [Fact]
        public void LoginReplyComesBackEqualAndCutPayloadGivesNull()
        {
            // These same bytes serve both the byte-for-byte comparison and the truncation check at
            // the end.
            byte[] bytes = SerializerHelper.Serialize(MakeLoginRP());
            LoginRP rp = SerializerHelper.Deserialize<LoginRP>(bytes);

            Assert.NotNull(rp);
            Assert.Equal("s-1", rp.SessionId);
            Assert.Equal(86400L, rp.R100Left);
            Assert.Equal(2, rp.OfflineCombat);
            Client client = rp.Client;
            Assert.Equal(42, client.Id);
            Assert.Equal(123456, client.Gold);
            Assert.Equal("m-1", client.MerA);
            Assert.Null(client.MerB);
            Assert.Equal(new List<int> { 20 }, client.FreeESlots);
            Assert.Equal("f20", client.AllESlots[20].HId);
            Assert.Equal(EQUIP_TYPE.SHOE, client.AllESlots[20].Equip.Type);
            Assert.Equal(3030, client.Forge.Eid);
            Assert.Equal("石", client.BuyItem1[0].Name);
            Assert.Equal(3, client.Items[7].Count);
            Player player = client.Self;
            Assert.Equal("玩家", player.Name);
            Assert.Equal(12345678901L, player.Exp);
            Assert.Equal(new List<int> { 101, 102 }, player.NormalSeq);
            Assert.Empty(player.BossSeq);
            Assert.Equal(250, player.Attrs[(AID)9].AbsP);
            Assert.Equal(-3, player.Attrs[(AID)0].RelE);
            Equip ring = player.ESlots[EQUIP_TYPE.RING].Equip;
            Assert.Equal(1009, ring.Eid);
            Assert.Equal(EQUIP_TYPE.RING, ring.Type);
            Assert.Equal(120, ring.MA.Value);
            Assert.Equal(7, ring.VA[1].Value);
            Assert.Equal(30, ring.Slots[0].Value);
            Assert.Equal(8, ring.SAttrs[0].Value);
            Mercenary mercenary = client.Mercenaries["m-1"];
            Assert.Equal(301, mercenary.Skill);
            Assert.Equal(500, mercenary.Attrs[(AID)7].AbsC);
            Assert.Equal("m3", mercenary.ESlots[EQUIP_TYPE.HELMET].HId);
            // Whatever the checks above miss shows up as a difference in the bytes packed again.
            Assert.Equal(bytes, SerializerHelper.Serialize(rp));

            // The time carries 250 ms and Local kind; DateTime equality compares ticks, so any
            // lost milliseconds would fail the checks. BossLastTime is never set and must come
            // back as default(DateTime).
            var when = new DateTime(2015, 6, 3, 20, 30, 15, 250, DateTimeKind.Local);
            var gang = new GangJoinRP { Gang = new GangVO { Id = 3, GangName = "帮", BossBeginTime = when, BossEndTime = when.AddHours(2) } };
            // Deserialize is called directly on the byte array that Serialize returns.
            GangJoinRP gangBack = SerializerHelper.Serialize(gang).Deserialize<GangJoinRP>();
            Assert.Equal(when, gangBack.Gang.BossBeginTime);
            Assert.Equal(when.AddHours(2), gangBack.Gang.BossEndTime);
            Assert.Equal(default(DateTime), gangBack.Gang.BossLastTime);

            // The first half of the bytes (length / 2, rounded down) must make Deserialize give
            // null.
            Assert.Null(SerializerHelper.Deserialize<LoginRP>(bytes.Take(bytes.Length / 2).ToArray()));
        }
    }
}
