// Stand-in for the engine's addressables UnityEngine.ResourceManagement: the location type that preload lists name.
namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation
    {
    }
}
