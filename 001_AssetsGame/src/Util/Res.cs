/*
 * Loads sprites, fonts and sounds by name from Unity's Resources folder and holds the game's
 * shared lookup tables. Sprites go through one name-keyed cache in SpriteGet, which every
 * SpriteTable indexer also reads, so the same name gives the same Sprite whichever table asks.
 * Fonts and clips load once when the class is initialized, the colour tags are fixed, and the
 * config dictionaries start empty until GameRoot.LoadConfig fills them.
 */
using System.Collections.Generic;
using Assets.Game.Prototype;
using UnityEngine;

namespace Assets.Game.Util
{
    /// <summary>
    /// Sprites, fonts and sounds loaded by name from Resources, the colour tags, and the config
    /// tables that GameRoot.LoadConfig fills.
    /// </summary>
    public static class Res
    {
        /// <summary>
        /// Shared by SpriteGet and all four SpriteTables; entries are only ever added, so each
        /// loaded sprite stays cached.
        /// </summary>
        private static readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// Each sprite is loaded once and then served from the cache.
        /// </summary>
        public static Sprite SpriteGet(string name)
        {
            Sprite sprite;
            // A null name throws here, since Dictionary keys can't be null.
            if (!_sprites.TryGetValue(name, out sprite))
            {
                // Resources.Load gives null for a name with no asset; that null is cached too, so
                // later calls return it without loading again.
                sprite = Resources.Load<Sprite>(name);
                _sprites.Add(name, sprite);
            }
            return sprite;
        }

        /// <summary>
        /// A sprite table that hands out the sprite of any name asked for.
        /// </summary>
        public class SpriteTable : Dictionary<string, Sprite>
        {
            /// <summary>
            /// This hides the Dictionary indexer rather than overriding it: a read through a
            /// SpriteTable reference goes to SpriteGet and ignores the table's own entries, while a
            /// Dictionary&lt;string, Sprite&gt; reference uses the base lookup.
            /// </summary>
            public new Sprite this[string name]
            {
                get { return SpriteGet(name); }
            }
        }

        public static readonly SpriteTable MBGSprites = new SpriteTable();
        public static readonly SpriteTable MuiSprites_2 = new SpriteTable();
        public static readonly SpriteTable MuiSprites_3 = new SpriteTable();
        public static readonly SpriteTable AnimSprites = new SpriteTable();

        public static readonly Font Msyh = Resources.Load<Font>("Msyh");
        public static readonly Font LiTi = Resources.Load<Font>("LiTi");
        public static readonly Font HuaWenLiShu = Resources.Load<Font>("HuaWenLiShu");

        public static readonly AudioClip BgMusic = Resources.Load<AudioClip>("BgMusic");
        public static readonly AudioClip GoinMusic = Resources.Load<AudioClip>("GoinMusic");

        /// <summary>
        /// NGUI colour tags placed before a text, for example MColors[MColor.Q2] + name shows the
        /// name in the Q2 colour.
        /// </summary>
        public static readonly Dictionary<MColor, string> MColors = new Dictionary<MColor, string>
        {
            { MColor.Q0, "[ffffff]" },
            { MColor.Q1, "[8aff00]" },
            { MColor.Q2, "[00ccff]" },
            { MColor.Q3, "[c600ff]" },
            { MColor.Q4, "[f6c100]" },
            { MColor.LogNormal, "[510800]" },
            { MColor.LogGold, "[eca102]" },
            { MColor.ActiveGreen, "[005102]" },
            { MColor.InactiveGrey, "[4d504e]" },
            { MColor.InvaildRed, "[d31100]" },
            { MColor.EquipGreen, "[327500]" },
            { MColor.EquipRed, "[d70000]" },
            { MColor.EquipScore, "[7100db]" },
            { MColor.EquipTag, "[065356]" }
        };

        public static readonly Dictionary<int, MapInfo> MapInfos = new Dictionary<int, MapInfo>();
        public static readonly Dictionary<int, SkillInfo> SkillInfos = new Dictionary<int, SkillInfo>();
        public static readonly Dictionary<int, ReinCostInfo> ReinCostInfos = new Dictionary<int, ReinCostInfo>();
        public static readonly Dictionary<int, MerLearnCost> MerLearnCosts = new Dictionary<int, MerLearnCost>();
        public static readonly Dictionary<int, VipInfo> VipInfos = new Dictionary<int, VipInfo>();
        public static readonly Dictionary<AID, bool> EquipPops = new Dictionary<AID, bool>();
        public static readonly Dictionary<int, VipGift> VipGifts = new Dictionary<int, VipGift>();
        public static readonly Dictionary<int, LoginGift> LoginGifts = new Dictionary<int, LoginGift>();
        public static readonly Dictionary<int, Slot> Slots = new Dictionary<int, Slot>();
        public static readonly Dictionary<int, Treasured> Treasures = new Dictionary<int, Treasured>();
        public static readonly Dictionary<int, Seal> Seals = new Dictionary<int, Seal>();
    }
}
