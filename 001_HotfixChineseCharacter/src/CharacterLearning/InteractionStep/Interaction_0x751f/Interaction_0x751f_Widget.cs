/*
 * Root view of the interaction. After the base lookup it finds the child holding the hen lairs,
 * whose children the game widget turns into hens.
 */
using UnityEngine;
using Babybus.Evo.Gestures;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x751f
{
    public class Interaction_0x751f_Widget : InteractionBaseWidget
    {
        public GameObject Mu_ji_chao_men { get; private set; }
        public const string AB = null;
        protected Interaction_0x751f_Widget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Mu_ji_chao_men = BaseView.FindObject("母鸡巢们", transform);
        }
    }
}
