// Stand-in for Unity's UnityEngine.Screen (engine not rebuilt): no display; a 1920x1080 screen by default, which a test changes with SetResolution as on a desktop player.
namespace UnityEngine
{
    public sealed class Screen
    {
        static int s_Width = 1920;
        static int s_Height = 1080;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
