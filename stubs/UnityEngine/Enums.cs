// Stand-in for UnityEngine's enums KeyCode, RuntimePlatform and FontStyle, with the members the
// game uses (not Unity's code).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        A = 97
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }
}
