namespace Assets.Game.Util
{
    /// <summary>
    /// One map of the config's maps table (Res.MapInfos, keyed by Id).
    /// </summary>
    public class MapInfo
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int Level { get; set; }
    }
}
