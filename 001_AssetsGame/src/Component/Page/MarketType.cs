namespace Assets.Game.Component.Page
{
    /// <summary>
    /// Shop a gang store request names; the market page's own tabs are 1 to 4.
    /// </summary>
    public enum MarketType
    {
        Gang = 5
    }
}
