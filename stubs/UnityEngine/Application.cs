// Stand-in for Unity's Application, Screen, SleepTimeout and SceneManager, written for this project from the
// calls its scripts make.
namespace UnityEngine
{
    public static class Application
    {
        // Recorded for the host, which stops.
        public static void Quit()
        {
            Engine.HasQuit = true;
            Engine.Log.Add("quit");
        }
    }

    public static class Screen
    {
        public static int width => 1080;

        public static int height => 1920;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is loaded at the next frame.
        public static void LoadScene(string sceneName)
        {
            Engine.s_pendingScene = sceneName;
        }
    }
}
