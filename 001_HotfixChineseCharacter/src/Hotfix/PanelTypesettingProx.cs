/*
 * Holds three public layout spacings, each 60 by default, registered under NAME. NAME differs from
 * the class name, so lookups must use NAME.
 */
namespace Hotfix
{
    public class PanelTypesettingProx : BaseProxy
    {
        public const string NAME = "PanelTypesettingProxy";
        public float firstPanelOffset = 60f;
        public float spacing = 60f;
        public float lastPanelOffset = 60f;

        public PanelTypesettingProx() : base(NAME)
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
