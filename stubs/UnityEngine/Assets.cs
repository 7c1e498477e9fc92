// Stand-in for UnityEngine's asset types Sprite, Font, AudioClip, Shader and TextAsset: blank named
// objects (nothing is drawn or played); a TextAsset holds its text (not Unity's code).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Shader : Object
    {
        /// <summary>A blank shader of that name.</summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class TextAsset : Object
    {
        private readonly string text;

        public TextAsset()
            : this("")
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
