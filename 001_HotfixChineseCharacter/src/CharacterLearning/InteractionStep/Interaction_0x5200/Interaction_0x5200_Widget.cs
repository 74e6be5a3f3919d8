/*
 * Finds the tower page item and the knife mini-game object under the widget's transform during
 * InitFinder, after the base lookups, and exposes both as properties.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5200
{
    public class Interaction_0x5200_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject Tower { get; private set; }
        public GameObject KnifeGame { get; private set; }

        #region Widget代码生成

        protected Interaction_0x5200_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Tower = BaseView.FindObject("PageItems/新汉字-新字教学-第15课场景-汉字刀-城堡", transform);
            KnifeGame = BaseView.FindObject("刀_小游戏", transform);
        }

        #endregion
    }
}
