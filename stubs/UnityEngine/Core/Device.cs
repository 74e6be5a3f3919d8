// Stand-in for the engine's UnityEngine.Device: the device's own view of Application and SystemInfo, the same as the player's here.
namespace UnityEngine.Device
{
    public static class Application
    {
    }

    public static class SystemInfo
    {
        public static string deviceModel => UnityEngine.SystemInfo.deviceModel;
    }
}
