/*
 * Supplies the story panel's fixed layout values to the shared SubPanelTypesettingProxyBase logic,
 * with its own offsets and spacing.
 */
using DG.Tweening;
using App.Main;

namespace Hotfix
{
    public class StoryPanelTypesettingProxy : SubPanelTypesettingProxyBase
    {
        public const string NAME = "StoryPanelTypesettingProxy";

        public override float OneItemY { get { return -42.3f; } }
        public override float TwoItemFirstY { get { return 89.5f; } }
        public override float TwoItemSecondY { get { return -173f; } }
        public override float FirstItemOffset { get { return 149.1f; } }
        public override float Spacing { get { return 21f; } }
        public override float LastItemOffset { get { return 100f; } }
        /// <summary>
        /// A new one-element array of a default ItemSize is built on every read.
        /// </summary>
        public override ItemSize[] Typesetting { get { return new ItemSize[1]; } }

        public StoryPanelTypesettingProxy() : base(NAME) { }

        protected override void OnRegistered()
        {

        }

        protected override void OnRemoved()
        {

        }
    }
}
