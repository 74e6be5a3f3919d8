// Stand-in for the engine's AssetBundle: no bundle is ever loaded here (requests fail offline), so none exists to read.
namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        AssetBundle()
        {
        }

        public T LoadAsset<T>(string name) where T : Object => null;

        public void Unload(bool unloadAllLoadedObjects)
        {
            Destroyed = true;
        }
    }
}
