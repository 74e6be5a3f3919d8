/*
 * Widget for this step's prefab; InitFinder looks up the mini-game object by name under the
 * widget's transform, and the block attaches its game controller to that object.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9e1f
{
    public class Interaction_0x9e1f_Widget : InteractionBaseWidget
    {
        public new const string AB = null;

        public GameObject Niao__xiao_you_xi { get; private set; }

        protected Interaction_0x9e1f_Widget( Transform transform ) : base( transform )
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Niao__xiao_you_xi = BaseView.FindObject( "鸟_小游戏", transform );
        }
    }
}
