/*
 * Fetches four named children of the interaction root during InitFinder and exposes each through a
 * read-only property, so other code can use these objects without repeating the searches; the
 * properties are set only inside InitFinder.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f1e
{
    public class Interaction_0x4f1e_Widget : InteractionBaseWidget
    {
        public GameObject Umbrella { get; private set; }
        
        public GameObject MousePoint { get; private set; }
        public GameObject DisapearEffect { get; private set; }
        public GameObject HoldUmbrella { get; private set; }
        
        public const string AB = null;

        protected Interaction_0x4f1e_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Umbrella = BaseView.FindObject("伞", transform);
            MousePoint = BaseView.FindObject("鼠位置", transform);
            DisapearEffect = BaseView.FindObject("牛消失特效 (1)", transform);
            HoldUmbrella = BaseView.FindObject("[撑伞]", transform);
        }

    }
}
