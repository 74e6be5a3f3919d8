/*
 * Finds the 鸟_小游戏 object under the interaction transform during InitFinder; the block uses it as
 * the parent transform for the bird game controller.
 */
using DG.Tweening;
using XPI;
using UnityEngine;



namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98de
{
    public class Interaction_0x98de_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        
        protected Interaction_0x98de_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 鸟_小游戏
        /// </summary>
	    public GameObject Niao__xiao_you_xi { get; private set; }

        protected override void InitFinder()
        {
            base.InitFinder();
            Niao__xiao_you_xi = FindObject("鸟_小游戏", transform);
        }
    }
    


}
