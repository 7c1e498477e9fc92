namespace Assets.Game.Component.Page
{
    /// <summary>
    /// A state on one fighter of the combat page: Remain rounds left, and Repeat for the state
    /// whose value packs both.
    /// </summary>
    public class StateInfo
    {
        public STATE_TYPE Type { get; set; }

        public int Remain { get; set; }

        public int Repeat { get; set; }
    }
}
