// Stand-in for the engine's Application: a player on an Android device that is offline; its folders lie under EngineLoop.DataFolder.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor => false;

        /// <summary>The device is offline: nothing reaches the network here.</summary>
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;

        /// <summary>The app's own data folder (read by the code as a place of files), made on first use.</summary>
        public static string dataPath => Folder("data");

        /// <summary>The folder that is kept between runs, made on first use.</summary>
        public static string persistentDataPath => Folder("persistent");

        public static string version => "1.0.0";

        static string Folder(string name)
        {
            var path = Path.Combine(EngineLoop.DataFolder, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }
}
