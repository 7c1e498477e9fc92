namespace Assets.Game.Util
{
    /// <summary>
    /// One online gift (Res.LoginGifts, keyed by index); time is in minutes and item is a sprite
    /// name, empty for none.
    /// </summary>
    public class LoginGift
    {
        public int index { get; set; }

        public int time { get; set; }

        public int gold { get; set; }

        public int money { get; set; }

        public string item { get; set; }

        public int itemcount { get; set; }

        public string itemName { get; set; }
    }
}
