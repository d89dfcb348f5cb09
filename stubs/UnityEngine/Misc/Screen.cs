// Stand-in for Unity's UnityEngine.Screen (the display's size): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// A fixed portrait phone screen: 1080 x 1920 pixels at 420 dpi.
    /// </summary>
    public static class Screen
    {
        public static int width => 1080;

        public static int height => 1920;

        public static float dpi => 420f;
    }
}
