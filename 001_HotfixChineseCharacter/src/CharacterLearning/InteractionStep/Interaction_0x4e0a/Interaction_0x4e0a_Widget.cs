/*
 * Finds the 上_小游戏 object inside the interaction prefab, on top of the base lookups; the block uses
 * it as the root of the game controller.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e0a
{
    public class Interaction_0x4e0a_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        public GameObject Shang__xiao_you_xi { get; private set; }

        protected Interaction_0x4e0a_Widget(Transform transform) : base(transform){}

        protected override void InitFinder()
        {
            base.InitFinder();
            Shang__xiao_you_xi = BaseView.FindObject("上_小游戏", transform);
        }
    }
}
