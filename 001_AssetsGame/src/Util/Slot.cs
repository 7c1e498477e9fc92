namespace Assets.Game.Util
{
    /// <summary>
    /// Slot table row of one level (Res.Slots, keyed by level).
    /// </summary>
    public class Slot
    {
        public int level { get; set; }

        public int maxslot { get; set; }

        public int sumslot { get; set; }

        public int attack { get; set; }
    }
}
