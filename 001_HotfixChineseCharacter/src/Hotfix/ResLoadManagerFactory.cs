/*
 * Each Create call builds a new ResLoadManager from the given name and app id.
 */
using Babybus.Evo.AssetToolkit;
using Hotfix;

namespace Hotfix
{
    public class ResLoadManagerFactory : XPI.Res.IResourceManagerFactory
    {
        public XPI.Res.IResourceManager Create(string name, string appId)
        {
            return new ResLoadManager(name, appId);
        }
    }
}
