/*
 * Extends CombatUnit with mercenary-only progression values, packed at MsgPack indexes 9 to 16
 * after the base class's 0 to 8. GetQLvColor turns the quality level into a bracketed colour tag
 * for text. MercenaryMap pairs a string key with a Mercenary, which matches the types of
 * Client.Mercenaries.
 */
using MsgPack.Serialization;

namespace Assets.Game.Prototype
{
    /// <summary>
    /// 雇佣兵
    /// </summary>
    public class Mercenary : CombatUnit
    {
        /// <summary>
        /// 品质
        /// </summary>
        [MessagePackMember(9)]
        public int Quality { get; set; }

        /// <summary>
        /// 品质等级
        /// </summary>
        [MessagePackMember(10)]
        public int QLv { get; set; }

        /// <summary>
        /// 技能
        /// </summary>
        [MessagePackMember(11)]
        public int Skill { get; set; }

        /// <summary>
        /// 升炼经验
        /// </summary>
        [MessagePackMember(12)]
        public int RExp { get; set; }

        /// <summary>
        /// 升炼等级
        /// </summary>
        [MessagePackMember(13)]
        public int RLevel { get; set; }

        /// <summary>
        /// 品阶等级
        /// </summary>
        [MessagePackMember(14)]
        public int LLevel { get; set; }

        /// <summary>
        /// 是否以最高品
        /// </summary>
        [MessagePackMember(15)]
        public int IsLastQuality { get; set; }

        /// <summary>
        /// Player also declares a LevelExp, at index 28. Indexes only need to be unique within one
        /// class chain, so the two do not clash.
        /// </summary>
        [MessagePackMember(16)]
        public int LevelExp { get; set; }

        /// <summary>
        /// QLv values 1 to 4 each return a fixed bracketed hex colour prefix. Any other value,
        /// including 0, returns an empty string, so prepending the result then adds nothing.
        /// </summary>
        public string GetQLvColor()
        {
            switch (QLv)
            {
                case 1:
                    return "[8aff00]";
                case 2:
                    return "[00ccff]";
                case 3:
                    return "[c600ff]";
                case 4:
                    return "[f6c100]";

            }
            return string.Empty;
        }
    }

    public class MercenaryMap
    {
        [MessagePackMember(0)]
        public string Key { get; set; }

        [MessagePackMember(1)]
        public Mercenary Value { get; set; }
    }
}
