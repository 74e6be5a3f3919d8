// Stand-in for the engine's Screen: a fixed landscape 1920x1080 display; the settings the code makes are kept.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// The width, height, dpi and safe area are fixed here and ignore orientation, unlike in
        /// Unity, which reports the real display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static float dpi => 320f;
        public static Rect safeArea => new Rect(0f, 0f, width, height);
        public static Resolution currentResolution => new Resolution { width = width, height = height };
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
    }
}
