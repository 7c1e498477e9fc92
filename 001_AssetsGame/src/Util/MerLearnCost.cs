namespace Assets.Game.Util
{
    /// <summary>
    /// Mercenary learn cost of one learn level (Res.MerLearnCosts, keyed by llevel).
    /// </summary>
    public class MerLearnCost
    {
        public int llevel { get; set; }

        public int puticost { get; set; }

        public int goldcost { get; set; }
    }
}
