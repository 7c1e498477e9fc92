namespace Assets.Game.Message
{
    /// <summary>
    /// Reply code of the skill page: ChangeSkillRQ is 320.
    /// </summary>
    public enum MSG : short
    {
        SKILL_CHANGED_RP = 321
    }
}
