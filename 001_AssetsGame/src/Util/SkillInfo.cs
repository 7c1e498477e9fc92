using Assets.Game.Prototype;

namespace Assets.Game.Util
{
    /// <summary>
    /// One skill of the config's skills table (Res.SkillInfos, keyed by Id). Limit is the sect
    /// given by the id's first digit.
    /// </summary>
    public class SkillInfo
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Desc { get; set; }

        public int LevelRequire { get; set; }

        public int MpCost { get; set; }

        public SkillLimit Limit { get; set; }
    }
}
