/*
 * String helpers: one joins reward entries into a display list, and the other returns an uppercase
 * hex MD5 digest.
 */
using System.Collections.Generic;
using System.Text;
using Assets.Game.Message;

namespace Assets.Game.Util
{
    public static class CommonFunc
    {
        /// <summary>
        /// Each entry becomes NameXCount, separated by commas with none at the end. For example,
        /// Gold 5 and Gem 2 give "GoldX5,GemX2", and an empty list gives an empty string.
        /// </summary>
        public static string convertRewardString(this List<MessageReward> list)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                sb.Append(string.Format("{0}X{1}", list[i].Name, list[i].Count));
                if (i != list.Count - 1)
                {
                    sb.Append(",");
                }
            }
            return sb.ToString();
        }
        
		public static string MD5(string input)
		{
			System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create ();
			// ASCII encoding turns each non-ASCII character into '?', so inputs that differ only
			// in such characters hash the same.
			byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes (input);
			byte[] hash = md5.ComputeHash (inputBytes);

			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < hash.Length; i++) {
				// X2 writes two uppercase hex digits per byte, so the 16-byte digest becomes 32
				// characters.
				sb.Append (hash [i].ToString ("X2"));
			}
			return sb.ToString ();
		}
    }
}
