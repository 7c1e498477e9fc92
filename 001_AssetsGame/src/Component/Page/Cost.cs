namespace Assets.Game.Component.Page
{
    /// <summary>
    /// MarketItem.PriceType: 0 silver, 1 yuanbao, 2 honour and 3 gang contribution, as
    /// BuyItemIntro shows them.
    /// </summary>
    public enum Cost
    {
        Gang = 3
    }
}
