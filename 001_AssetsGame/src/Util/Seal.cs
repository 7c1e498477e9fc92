namespace Assets.Game.Util
{
    /// <summary>
    /// One seal (Res.Seals, keyed by id).
    /// </summary>
    public class Seal
    {
        public int id { get; set; }

        public string name { get; set; }

        public int quality { get; set; }

        public string cimelias { get; set; }

        public string vAttr { get; set; }
    }
}
