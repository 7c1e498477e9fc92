namespace Assets.Game.Util
{
    /// <summary>
    /// Allowances of one VIP level (Res.VipInfos, keyed by level, not by id).
    /// </summary>
    public class VipInfo
    {
        public int id { get; set; }

        public int level { get; set; }

        public int payneed { get; set; }

        public int buyquickbattle { get; set; }

        public int buybossadd { get; set; }

        public int buyyaoyao { get; set; }

        public int buypackage { get; set; }

        public int mertime1 { get; set; }

        public int mertime2 { get; set; }

        public int quickbattaddtion { get; set; }

        public int bosssaodang { get; set; }

        public int bangboss { get; set; }
    }
}
