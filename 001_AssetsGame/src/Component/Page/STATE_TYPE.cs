namespace Assets.Game.Component.Page
{
    /// <summary>
    /// CombatAct.StateType. 1 to 3 are the hit results named in CombatAct (1 normal, 2 critical,
    /// 3 dodge; 4, block, is never shown); BUFF and up are states that a STATE_CHANGE act puts on
    /// a fighter. 0 means the act has no result of its own.
    /// </summary>
    public enum STATE_TYPE
    {
        HIT = 1,
        CRI = 2,
        EVA = 3,
        BUFF = 5,
        STUN = 6,
        TAUNT = 7,
        STRENGTH = 8,
        ATK_STUN = 9,
        EVA1 = 10,
        CRI1 = 11,
        SHADOW = 12,
        DMG1 = 13,
        SHIELD = 14,
        MP_SHIELD = 15,
        RAGE = 16,
        PENETRATE = 17,
        POISON = 18,
        SILENCE = 19,
        DISARM = 20,
        INJURE = 21,
        WEAK = 22
    }
}
