// Stand-in for the login/version service and the game server (not the real server's rules):
// what the server reads from the game's own config.xml (skills, maps) and badwords.xml (the
// nickname check, through the game's DFAFilter).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Assets.Game.Util;

namespace ServerStub
{
    public class SkillRow
    {
        public int Id;
        public int Level;

        /// <summary>
        /// The first digit of the id, as the client reads it (GameRoot.LoadConfig).
        /// </summary>
        public int Career;
    }

    public partial class GameConfig
    {
        public readonly List<SkillRow> Skills = new List<SkillRow>();
        public readonly Dictionary<int, string> MapNames = new Dictionary<int, string>();

        public static GameConfig Load(string dataDir)
        {
            var config = new GameConfig();
            var root = XElement.Parse(File.ReadAllText(Path.Combine(dataDir, "config.xml")));
            foreach (var element in root.Element("skills").Elements("skill"))
            {
                var id = element.Attribute("id").Value.Trim();
                config.Skills.Add(new SkillRow
                {
                    Id = int.Parse(id),
                    Level = int.Parse(element.Attribute("level").Value.Trim()),
                    Career = int.Parse(id[0].ToString())
                });
            }
            foreach (var element in root.Element("maps").Elements("map"))
            {
                config.MapNames[int.Parse(element.Attribute("id").Value)] = element.Attribute("name").Value;
            }
            var words = XElement.Parse(File.ReadAllText(Path.Combine(dataDir, "badwords.xml")));
            DFAFilter.GetInstance().Load(words.Element("maps").Elements("string"));
            return config;
        }

        /// <summary>
        /// The skills of a career open at a level, lowest level first (then lowest id).
        /// </summary>
        public List<SkillRow> OpenSkills(int career, int level)
        {
            return Skills.Where(s => s.Career == career && s.Level <= level)
                .OrderBy(s => s.Level).ThenBy(s => s.Id).ToList();
        }
    }
}
