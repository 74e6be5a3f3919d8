/*
 * Root widget of this interaction; when the finder runs, it looks up the children named BBQ and
 * EatBBQ under its transform and exposes them.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e00
{
    public class Interaction_0x4e00_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        public GameObject BBQ { get; private set; }
        public GameObject EatBBQ { get; private set; }

        protected Interaction_0x4e00_Widget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();

            BBQ = FindObject("BBQ", transform);
            EatBBQ = FindObject("EatBBQ", transform);
        }
    }
}
