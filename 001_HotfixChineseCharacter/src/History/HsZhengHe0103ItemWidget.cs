/*
 * Holds the prefab copy shown on an answer widget and restores its scale whenever the item is
 * shown again.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0103ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        /// <summary>
        /// Scale set in SetItem, restored by ShowItem after OnAnswerRight has zeroed it.
        /// </summary>
        private Vector3 _oriScale;

        protected HsZhengHe0103ItemWidget(Transform transform) : base(transform)
        {

        }

        public void SetItem(Transform item)
        {
            Effect = item;
            Effect.localPosition = new Vector3(0,-94,0);
            Effect.localEulerAngles = new Vector3(0, 180, 0);
            // Copy is placed 94 units below the widget, turned 180° about Y and scaled 252 times,
            // then used as the shake target.
            Effect.localScale = Vector3.one * 252;
            _oriScale = Effect.localScale;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Effect.localScale = _oriScale;
            base.ShowItem();
        }
    }
}
