/*
 * Supplies the game panel's fixed layout values to the shared SubPanelTypesettingProxyBase logic.
 * All values are constants and the registration hooks do nothing.
 */
using DG.Tweening;
using App.Main;

namespace Hotfix
{
    public class GamePanelTypesettingProxy : SubPanelTypesettingProxyBase
    {
        public const string NAME = "GamePanelTypesettingProxy";

        public override float OneItemY { get { return -38.6f; } }
        public override float TwoItemFirstY { get { return 96.5f; } }
        public override float TwoItemSecondY { get { return -169.9f; } }
        public override float FirstItemOffset { get { return 151.6f; } }
        public override float Spacing { get { return 31f; } }
        public override float LastItemOffset { get { return 100f; } }
        /// <summary>
        /// Each read builds a new one-element array holding a default ItemSize, so a caller's
        /// changes never reach another caller.
        /// </summary>
        public override ItemSize[] Typesetting { get { return new ItemSize[1]; } }

        protected override void OnRegistered()
        {

        }

        protected override void OnRemoved()
        {

        }

        public GamePanelTypesettingProxy() : base(NAME) { }
    }
}
