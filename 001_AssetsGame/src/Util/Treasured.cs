namespace Assets.Game.Util
{
    /// <summary>
    /// One treasure (Res.Treasures, keyed by id); seals is a comma list of seal ids.
    /// </summary>
    public class Treasured
    {
        public int id { get; set; }

        public string name { get; set; }

        public int quality { get; set; }

        public string descr { get; set; }

        public string seals { get; set; }
    }
}
