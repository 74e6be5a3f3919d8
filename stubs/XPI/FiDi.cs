// Stand-in for the platform's file and folder helper (XPI.FiDi): paths under the app's data folders
// (all under EngineLoop.DataFolder here) and deletion of files and folders.
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace XPI
{
    public static class FiDi
    {
        public enum PathType
        {
            /// <summary>The folder kept between runs (the engine's persistentDataPath).</summary>
            Persistant,
            /// <summary>The cache folder.</summary>
            Cache,
            /// <summary>The folder of data cached while the app runs.</summary>
            RuntimeCacheable,
        }

        static string Root(PathType type)
        {
            switch (type)
            {
                case PathType.Persistant:
                    return Application.persistentDataPath;
                case PathType.Cache:
                    return Path.Combine(EngineLoop.DataFolder, "cache");
                default:
                    return Path.Combine(EngineLoop.DataFolder, "cacheable");
            }
        }

        /// <summary>The full path of relativePath under the folder of that type; nothing is made.</summary>
        public static string GetAbsolutePath(string relativePath, PathType type) => Path.Combine(Root(type), relativePath);

        /// <summary>Deletes the folder (with all it holds) or the file at that full path, if there is one.</summary>
        public static void Delete(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            else if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>Deletes relativePath under the folder of that type; ends on a later frame.</summary>
        public static async Task DeleteAsync(string relativePath, PathType type)
        {
            await Frames.Next();
            Delete(GetAbsolutePath(relativePath, type));
        }
    }
}
