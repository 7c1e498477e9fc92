using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Assets.Game.Util
{
    /// <summary>
    /// Bad-word filter over DFA and DFAWords. Load must run before Validate or Filter, since the
    /// tree is built from DFAWords.Bads.
    /// </summary>
    public class DFAFilter
    {
        private static DFAFilter _instance;

        public static DFAFilter GetInstance()
        {
            if (_instance == null)
            {
                _instance = new DFAFilter();
            }
            return _instance;
        }

        /// <summary>
        /// Takes the text of each element as one word.
        /// </summary>
        public void Load(IEnumerable<XElement> words)
        {
            DFAWords.Bads = words.Select(w => w.Value).ToList();
        }

        /// <summary>
        /// True when the content contains a bad word.
        /// </summary>
        public static bool Validate(string content)
        {
            return Search(content).Count > 0;
        }

        /// <summary>
        /// Replaces every bad word found with as many '*'.
        /// </summary>
        public static string Filter(string content)
        {
            foreach (string word in Search(content))
            {
                content = content.Replace(word, new string('*', word.Length));
            }
            return content;
        }

        /// <summary>
        /// A DFA keeps its matches between searches, so each search uses a fresh one.
        /// </summary>
        private static List<string> Search(string content)
        {
            DFA dfa = new DFA();
            dfa.CreateTree();
            dfa.Content = content;
            dfa.SearchWord();
            return dfa.GetWords();
        }
    }
}
