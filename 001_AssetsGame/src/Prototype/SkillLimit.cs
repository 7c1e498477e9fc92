namespace Assets.Game.Prototype
{
    /// <summary>
    /// Sect a skill belongs to (SkillInfo.Limit), taken from the first digit of the skill id. The
    /// values are those of CAREER, so a player's Career casts straight to it.
    /// </summary>
    public enum SkillLimit
    {
        MINGJ = 1,
        TANGM = 2,
        WUD = 3,
        GAIB = 4
    }
}
