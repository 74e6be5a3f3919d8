/*
 * Finds the mini game root object under this interaction step's transform; AB holds the prefix
 * that the game's resource paths start with.
 */
using UnityEngine;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51fa
{
    public class Interaction_0x51fa_Widget : InteractionBaseWidget
	{
		public const string AB = "z_0x51fa";

		/// <summary>
        /// 出_小游戏
        /// </summary>
		public GameObject Chu__xiao_you_xi { get; private set; }

	
		protected Interaction_0x51fa_Widget(Transform transform) : base(transform){}

		protected override void InitFinder()
		{
		    base.InitFinder();
            Chu__xiao_you_xi = BaseView.FindObject("出_小游戏", transform);
		}
	}
}
