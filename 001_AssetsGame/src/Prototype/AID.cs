namespace Assets.Game.Prototype
{
    /// <summary>
    /// Attribute ids, in the order of CA.GetTxt. CA, EA, SA and GSlot carry them as plain ints,
    /// and the config's equipPop ids use the same numbers.
    /// </summary>
    public enum AID
    {
        STR = 1,
        AGI = 2,
        INT = 3,
        STA = 4,
        LUCKY = 5,
        GOLD_GAIN = 6,
        EXP_GAIN = 7,
        HP = 8,
        MP = 9,
        ATK = 10,
        SPD = 11,
        HIT = 12,
        CRI = 13,
        CRI_DMG = 14,
        REF_DMG = 15,
        DEF_PIE = 16,
        NR_PIE = 17,
        SR_PIE = 18,
        DEF = 19,
        N_RESIST = 20,
        S_RESIST = 21,
        EVA = 22,
        CRI_RESIST = 23,
        TOU = 24,
        HP_REC = 25,
        MP_REC = 26,
        HP_STEAL = 27,
        MP_STEAL = 28
    }
}
