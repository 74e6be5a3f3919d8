/*
 * Interaction widget that adds only a lookup of its Shoot child. The targets' FindOutside resolves
 * their pool parents under that child when given the widget's root.
 */
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using App.Main;
using TMPro;
using UnityEngine.UI;



namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5341 {
    public class Interaction_0x5341_Widget : InteractionBaseWidget {
        public const string AB = "771_Hf_xzxzjx";
        public GameObject Shoot { get; private set; }

        protected Interaction_0x5341_Widget(Transform transform) : base(transform) {
        }

        protected override void InitFinder() {
            base.InitFinder();
            Shoot = BaseView.FindObject("Shoot", transform);
        }
    }
}
