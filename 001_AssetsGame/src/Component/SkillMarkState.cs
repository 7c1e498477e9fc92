namespace Assets.Game.Component
{
    /// <summary>
    /// Mark of a skill row in the skill change pop-up.
    /// </summary>
    public enum SkillMarkState
    {
        ENABLE,
        SELECTED,
        DISABLE
    }
}
