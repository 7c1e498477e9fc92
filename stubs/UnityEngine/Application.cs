// Stand-in for UnityEngine's Application: the platform is a desktop player, LoadLevel and Quit are
// handed to the FrameDriver, OpenURL prints the address (not Unity's code).
namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>Ends the run: sets FrameDriver.QuitRequested.</summary>
        public static void Quit()
        {
            FrameDriver.QuitRequested = true;
        }

        /// <summary>Nothing is opened; the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>At the end of this frame the scene is destroyed and the name handed on
        /// (FrameDriver.LevelLoadRequested).</summary>
        public static void LoadLevel(string name)
        {
            FrameDriver.RequestLevel(name);
        }
    }
}
