/*
 * Finds this step's scene objects once in InitFinder: the FixCharacter root and three sprite
 * objects under a fixed page-item path, exposed as read-only properties.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df1
{
    public class Interaction_0x5df1_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        #region UI引用

        /// <summary>
        /// FixCharacter
        /// </summary>
        public GameObject FixCharacter { get; private set; }

        public GameObject Sprite0 { get; private set; }
        public GameObject Sprite1 { get; private set; }
        public GameObject Sprite2 { get; private set; }
        #endregion
       

        protected Interaction_0x5df1_Widget(Transform transform)
            : base(transform)
        {
        }


        protected override void InitFinder()
        {
            base.InitFinder();

            // Lookups are relative to this widget's transform, so the paths must match the prefab
            // hierarchy exactly.
            FixCharacter = BaseView.FindObject("FixCharacter", this.transform);

            // 己精灵们
            Sprite0 = BaseView.FindObject("PageItems/新汉字-新字教学-第32课道具-病床/己精灵0", this.transform);
            Sprite1 = BaseView.FindObject("PageItems/新汉字-新字教学-第32课道具-病床/己精灵1", this.transform);
            Sprite2 = BaseView.FindObject("PageItems/新汉字-新字教学-第32课道具-病床/己精灵2", this.transform);
        }
    }
}
