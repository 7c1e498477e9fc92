namespace Assets.Game.Prototype
{
    /// <summary>
    /// Value type of an SA entry (SA.Type). A PERCENT value is stored in hundredths of a percent.
    /// </summary>
    public enum AT
    {
        PERCENT = 1
    }
}
