namespace Assets.Game.Component.Page
{
    /// <summary>
    /// Which skill order ChangeSkillRQ saves, one per skill page panel (1, 2, 3): Player.NormalSeq,
    /// BossSeq and PvpSeq.
    /// </summary>
    public enum SKILL_SEQ_TYPE
    {
        NORMAL = 1,
        BOSS = 2,
        PVP = 3
    }
}
