/*
 * Registers under its NAME and exposes the area name GarageBlock uses to get or create its scene
 * area; both lifecycle hooks are empty.
 */
using PureMVC.Patterns.Proxy;

namespace Hotfix
{
    public class GarageProxy : BaseProxy
    {
        public const string NAME = "GarageProxy";
        public const string GARAGEAREANAME = "GarageArea";

        public GarageProxy() : base(NAME)
        {

        }

        protected override void OnRegistered()
        {
            
        }

        protected override void OnRemoved()
        {
           
        }
    }
}
