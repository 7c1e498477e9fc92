namespace Assets.Game.Message
{
    /// <summary>
    /// GangRQ action of the gang store exchange (Id = the item's id); it is the store buy action,
    /// GangR.Store1, answered on 795.
    /// </summary>
    public enum GangService
    {
        CONTRIBUTEEXCHANGE = 15
    }
}
