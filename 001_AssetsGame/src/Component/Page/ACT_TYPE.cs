namespace Assets.Game.Component.Page
{
    /// <summary>
    /// Special act codes carried in CombatAct.SkillId in place of a skill. They stay below 100, the
    /// normal attack's id, so they never meet a real skill id (100 or 1000 and up).
    /// </summary>
    public enum ACT_TYPE
    {
        REF = 1,
        DOT = 2,
        HP_STEAL = 3,
        MP_STEAL = 4,
        HP_REC = 5,
        MP_REC = 6,
        MP_COST = 7,
        STATE_CHANGE = 8,
        BE_STUNNED = 9
    }
}
