// Stand-in for the engine's SystemInfo: fixed plain values of a device that renders nothing.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel => "Stand-in Android Device";
        public static string graphicsDeviceName => "Stand-in (no rendering)";
        public static string processorType => "ARM64";
        public static int processorCount => 8;
        /// <summary>In megabytes.</summary>
        public static int systemMemorySize => 4096;
        public static bool supportsComputeShaders => false;
        public static Rendering.GraphicsDeviceType graphicsDeviceType => Rendering.GraphicsDeviceType.Null;

        /// <summary>Nothing renders here, so no render texture format is supported.</summary>
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => false;
    }
}
