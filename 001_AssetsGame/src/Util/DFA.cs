/*
 * Finds sensitive words in a string using a character tree built from DFAWords.Bads. CreateTree
 * must run first; it fills the tree under rootNode through InsertNode. SearchWord then walks
 * Content one character at a time through FindNode and collects each full match, and GetWords
 * returns them. Content and Bads must be set before use, since both are read without null checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;

namespace Assets.Game.Util
{
    /// <summary>
    /// DFA算法
    /// </summary>
    public sealed  class DFA
    {
        /// <summary>
        /// Scan position in Content. It moves backwards after a failed or completed match so the
        /// scan resumes one character past where that attempt began.
        /// </summary>
        int _i;
        private Node rootNode = new Node('R');
        /// <summary>
        /// Matches found. SearchWord only appends here, so the results of successive calls
        /// accumulate.
        /// </summary>
        private List<string> words = new List<string>();
        /// <summary>
        /// Characters of the current partial match, one string per character. Its Count is how far
        /// _i backs up.
        /// </summary>
        private List<string> word = new List<string>();
        /// <summary>
        /// 判定内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 获取检测结果
        /// </summary>
        public List<string> GetWords()
        {
            return this.words;
        }
        /// <summary>
        /// 搜索指定内容中的脏字
        /// </summary>
        public void SearchWord()
        {
            _i = 0;
            char[] contentcs = Content.ToCharArray();
            Node node = this.rootNode;
            while (_i < contentcs.Length)
            {
                node = FindNode(node, contentcs[_i]);
                if (node == null)
                {
                    node = rootNode;
                    // Goes back to where this attempt started, and _i++ then moves one further.
                    // For content "abx" and word "abc", _i goes from 2 to 0 to 1.
                    _i = _i - word.Count();
                    word.Clear();
                }
                else if (node.flag==1)
                {
                    word.Add(Convert.ToString( contentcs[_i]));
                    StringBuilder wordString = new StringBuilder();
                    foreach (string w in word)
                    {
                        wordString.Append(w);
                    }
                    words.Add(wordString.ToString());
                    // word.Count includes this character, so "ab" matched at _i=1 gives 1-2+1=0,
                    // then 1 after _i++. This lets overlapping words be found.
                    _i = _i - word.Count() + 1;
                    word.Clear();
                    node = rootNode;
                }
                else
                {
                    word.Add(Convert.ToString(contentcs[_i]));
                }
                _i++;
                // Content ended mid-match, so the scan backs up to one past the attempt's start
                // and re-checks from there.
                if (_i >= contentcs.Length && word.Count > 0)
                {
                    _i = _i - word.Count() + 1;
                    word.Clear();
                    node = rootNode;
                }
            }
        }

        /// <summary>
        /// 构建敏感词库的Tree,每插入一个敏感词就要重新调用一次此方法
        /// </summary>
        public void CreateTree()
        {
            foreach (string sensitiveWord in DFAWords.Bads)
            {
                if (string.IsNullOrEmpty(sensitiveWord))
                {
                    continue;
                }
                char[] cs = sensitiveWord.ToCharArray();
                if (cs.Length > 0)
                {
                    DFA.InsertNode(this.rootNode, cs, 0);
                }
            }
        }

        /// <summary>
        /// 基于深度优先遍历的方式，把敏感词树创建出来
        /// </summary>
        private static void InsertNode(Node node, char[] cs, int index)
        {
            // An existing child is reused, so words sharing a prefix share nodes and inserting the
            // same word twice adds no nodes.
            Node node1 = FindNode(node, cs[index]);
            if (node1 == null)
            {
                node1 = new Node(cs[index]);
                node.nodes.Add(node1);
            }
            if (index == cs.Length-1)
            {
                node1.flag = 1;
            }
            index++;
            if (index < cs.Length)
            {
                InsertNode(node1, cs, index);
            }
        }
        /// <summary>
        /// 判定集合里是否存在某个节点
        /// </summary>
        private static Node FindNode(Node node, char c)
        {
            List<Node> contents = node.nodes;
            Node node1 = null;
            foreach (Node node2 in contents)
            {
                if (node2.c == c)
                {
                    node1 = node2;
                    break;
                }
            }
            return node1;
        }
    }
}
