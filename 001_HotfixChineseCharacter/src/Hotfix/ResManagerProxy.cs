/*
 * Holds six XPI.Res resource managers, each fetched by a fixed name in OnRegistered once the proxy
 * is registered under NAME. Every field stays null until then, and OnRemoved leaves the references
 * set.
 */
namespace Hotfix
{
    public class ResManagerProxy : BaseProxy
    {
        public const string NAME = "ResManagerProxy";

        public XPI.Res.IResourceManager mapPropResManager;

        public XPI.Res.IResourceManager mapObstacleResManager;

        public XPI.Res.IResourceManager mapAudioResManager;

        public XPI.Res.IResourceManager mapResManager;

        public XPI.Res.IResourceManager garageResManager;

        public XPI.Res.IResourceManager diyResManager;

        public ResManagerProxy() : base(NAME) { }

        protected override void OnRegistered()
        {
            // Every manager is requested with the same second argument, true; the names must match
            // those used elsewhere.
            mapResManager = XPI.Res.GetManager("MapResMgr", true);
            mapPropResManager = XPI.Res.GetManager("MapPropResMgr", true);
            mapObstacleResManager = XPI.Res.GetManager("MapObstacleResMgr", true);
            mapAudioResManager = XPI.Res.GetManager("MapAudioResMgr", true);
            garageResManager = XPI.Res.GetManager("GarageResMgr", true);
            diyResManager = XPI.Res.GetManager("DIYResMgr", true);
        }

        protected override void OnRemoved()
        {

        }
    }
}
