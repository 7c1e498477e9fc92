using System.Collections.Generic;

namespace Assets.Game.Util
{
    /// <summary>
    /// One character of the bad-word tree built by DFA. flag is 1 where a word ends.
    /// </summary>
    public class Node
    {
        public char c;

        public int flag;

        public List<Node> nodes = new List<Node>();

        public Node(char c)
        {
            this.c = c;
        }
    }
}
