/*
 * Holds the shared sensitive-word list that DFA.CreateTree reads.
 */
using System.Collections.Generic;
namespace Assets.Game.Util
{
    /// <summary>
    /// 敏感词库集合
    /// </summary>
    public class DFAWords
    {
        public static List<string> Bads;
    }
}
