/*
 * Wraps one decoration object on the cow. Show and Hide switch the object's active flag, which is
 * the only state it changes, and Init, InitFinder and FindOutside add no behaviour of their own.
 * The cow widget picks which item to toggle by its list index.
 */
using System;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x725b
{
    /// <summary>
    /// 0x725b Interaction_0x725b PutDecorationItem_Widget
    /// </summary>
    public class PutDecorationItem_Widget : BaseWidget
    {
       
        public void Init()
        {
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        #region UI_AutoBind

        protected PutDecorationItem_Widget(Transform transform) : base(transform)
        { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
           
        }

        #endregion
    }
}
