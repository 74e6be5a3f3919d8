// Stand-in for the engine's Resources: reads EngineLoop.ResourceFolder; text assets come from files, prefabs and other art are blank placeholders.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The asset at a path (no extension) of the resource folder. A TextAsset holds its
        /// file's bytes, or is null when there is no file; a GameObject or component comes from a
        /// placeholder prefab; another kind of asset is a blank one of that kind.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var type = typeof(T);
            var name = Path.GetFileName(path);
            if (type == typeof(TextAsset))
            {
                var file = FindFile(path);
                return file == null ? null : (T)(Object)new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            if (type == typeof(GameObject))
            {
                return (T)(Object)GameObject.CreatePlaceholderAsset(name);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return GameObject.CreatePlaceholderAsset(name).GetComponent<T>();
            }
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            var asset = (T)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        /// <summary>Nothing is held in memory here, so there is nothing to unload.</summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        /// <summary>The file of a resource: the path itself, or the path with any extension.</summary>
        static string FindFile(string path)
        {
            if (string.IsNullOrEmpty(EngineLoop.ResourceFolder))
            {
                return null;
            }
            var full = Path.Combine(EngineLoop.ResourceFolder, path);
            if (File.Exists(full))
            {
                return full;
            }
            var folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            var found = Directory.GetFiles(folder, Path.GetFileName(full) + ".*");
            Array.Sort(found, StringComparer.Ordinal);
            return found.Length > 0 ? found[0] : null;
        }
    }
}
