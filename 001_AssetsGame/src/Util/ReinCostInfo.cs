namespace Assets.Game.Util
{
    /// <summary>
    /// Reinforce cost of one equip level (Res.ReinCostInfos, keyed by Level).
    /// </summary>
    public class ReinCostInfo
    {
        public int Level { get; set; }

        public int Money { get; set; }

        public int Stone { get; set; }

        public int Rate { get; set; }

        public int Honor { get; set; }
    }
}
