/*
 * Interaction widget for 0x590f. Beyond the base lookups, it exposes the root of the jumping game,
 * which the block uses to attach JumpToLotus.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x590f
{ 
    public class Interaction_0x590f_Widget:InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject Tiao_he_ye { get; private set; }
        
        protected Interaction_0x590f_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Tiao_he_ye = BaseView.FindObject("[跳荷叶]", transform);
        }


    }
}
