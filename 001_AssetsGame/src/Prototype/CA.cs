/*
 * Describes one attribute entry identified by Id, carrying three pairs of absolute and relative
 * ints at indices 1 to 6. It turns that entry into a label and a final number. GetTxt matches Id
 * against the AID enum to pick a Chinese display name. GetValue combines the three absolute
 * amounts with the three relative ones.
 */
using Assets.Game.Util;

namespace Assets.Game.Prototype
{
    using MsgPack.Serialization;

    public class CA
    {
        [MessagePackMember(0)]
        public int Id { get; set; }

        [MessagePackMember(1)]
        public int AbsC { get; set; }

        [MessagePackMember(2)]
        public int RelC { get; set; }

        [MessagePackMember(3)]
        public int AbsE { get; set; }

        [MessagePackMember(4)]
        public int RelE { get; set; }

        [MessagePackMember(5)]
        public int AbsP { get; set; }

        [MessagePackMember(6)]
        public int RelP { get; set; }

        /// <summary>
        /// Any Id that matches none of the listed AID values returns string.Empty, so callers get
        /// an empty label rather than an exception.
        /// </summary>
        public string GetTxt()
        {
            switch (Id)
            {
                case (int)AID.STR:
                    return "力量";
                case (int)AID.AGI:
                    return "身法";
                case (int)AID.INT:
                    return "内功";
                case (int)AID.STA:
                    return "根骨";
                case (int)AID.LUCKY:
                    return "装备掉率";
                case (int)AID.GOLD_GAIN:
                    return "银两获取";
                case (int)AID.EXP_GAIN:
                    return "经验获取";
                case (int)AID.HP:
                    return "生命值";
                case (int)AID.MP:
                    return "内力值";
                case (int)AID.ATK:
                    return "攻击力";
                case (int)AID.SPD:
                    return "速度";
                case (int)AID.HIT:
                    return "命中";
                case (int)AID.CRI:
                    return "会心值";
                case (int)AID.CRI_DMG:
                    return "会心伤害";
                case (int)AID.REF_DMG:
                    return "反弹伤害";
                case (int)AID.DEF_PIE:
                    return "防御穿透";
                case (int)AID.NR_PIE:
                    return "外功穿透";
                case (int)AID.SR_PIE:
                    return "内功穿透";
                case (int)AID.DEF:
                    return "防御力";
                case (int)AID.N_RESIST:
                    return "外功抗性";
                case (int)AID.S_RESIST:
                    return "内功抗性";
                case (int)AID.EVA:
                    return "闪避";
                case (int)AID.CRI_RESIST:
                    return "会心抗性";
                case (int)AID.TOU:
                    return "御劲";
                case (int)AID.HP_REC:
                    return "生命恢复";
                case (int)AID.MP_REC:
                    return "内力恢复";
                case (int)AID.HP_STEAL:
                    return "生命偷取";
                case (int)AID.MP_STEAL:
                    return "内力偷取";
            }

            return string.Empty;
        }

        public int GetValue()
        {
            // Sums the absolute parts and scales them by 1 plus the relative parts, taken in units
            // of 0.0001, so a relative total of 10000 adds 100%. The int cast truncates toward
            // zero. For example, AbsC 100, AbsE 5 and RelC 1000 give 105 × 1.1 = 115.5, which is
            // returned as 115. A relative total below -10000 makes the result negative.
            return (int)((AbsC + AbsE + AbsP)*(1.0f + RelC*0.0001f + RelE*0.0001f + RelP*0.0001f));
        }
    }
}
