namespace Assets.Game.Util
{
    /// <summary>
    /// Gift of one VIP level (Res.VipGifts, keyed by viplevel). Gold is shown as written.
    /// </summary>
    public class VipGift
    {
        public int viplevel { get; set; }

        public string Gold { get; set; }

        public int Gemlevel { get; set; }

        public int Ptg { get; set; }

        public int Stone { get; set; }
    }
}
