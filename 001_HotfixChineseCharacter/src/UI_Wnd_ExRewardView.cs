/*
 * Describes the extra-reward window prefab. It finds the bottom-right bar and two of its entry
 * buttons, and attaches a UI_Wnd_ExRewardMediator that drives the window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_ExRewardView : WindowView
    {
        /// <summary>
        /// This is the prefab path inside the characterconsolidate segment.
        /// </summary>
        public new const string AB  = "characterconsolidate.seg/prefab/ui_wnd_exreward.prefab";
        
        public RectTransform RightDown_RectTransform { get; private set; }
        
        public GameObject Extracurricular{ get; private set; }
        
        public GameObject Sprite{ get; private set; }
        
        protected override void InitMediator()
        {
            // The mediator receives this view and casts it back to UI_Wnd_ExRewardView in its
            // constructor.
            var Mediator = new UI_Wnd_ExRewardMediator(this);
            PureMVCUtil.InitViewMediator(this, Mediator);
        }

        protected override void InitFinder()
        {
            RightDown_RectTransform = FindObject(@"SafeArea/RightDown",transform).GetComponent<RectTransform>();
            // Both entries are children of RightDown, so they are among the children laid out by
            // the mediator's SetButtonActive.
            Extracurricular = FindObject(@"SafeArea/RightDown/EntryButtonExtracurricular",transform);
            Sprite = FindObject(@"SafeArea/RightDown/EntryButtonSprite",transform);
        }
    }
}
