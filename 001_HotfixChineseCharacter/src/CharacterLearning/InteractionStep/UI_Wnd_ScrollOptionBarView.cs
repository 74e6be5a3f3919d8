/*
 * Window view for the scroll option bar. InitFinder caches the root RectTransform and looks up bg,
 * bgMask and bgMask/Content under the root, storing each GameObject with its RectTransform.
 * InitMediator creates a UI_Wnd_ScrollOptionBarMediator bound to this view and attaches it.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class UI_Wnd_ScrollOptionBarView : WindowView
    {
        public const string AB = "interactionstep.seg/prefab/ui_wnd_scrolloptionbar.prefab";
        /// <summary>
        /// 自己
        /// </summary>
        public GameObject Bg { get; private set; }
        /// <summary>
        /// 自己
        /// </summary>
        public RectTransform Bg_RectTransform { get; private set; }
        /// <summary>
        /// 自己
        /// </summary>
        public GameObject BgMask { get; private set; }
        /// <summary>
        /// 自己
        /// </summary>
        public RectTransform BgMask_RectTransform { get; private set; }
        /// <summary>
        /// 自己
        /// </summary>
        public GameObject Content { get; private set; }
        /// <summary>
        /// 自己
        /// </summary>
        public RectTransform Content_RectTransform { get; private set; }
        /// <summary>
        /// 根节点
        /// </summary>
        public RectTransform Self_RectTransform { get; private set; }
        protected override void InitMediator()
        {
            UI_Wnd_ScrollOptionBarMediator mediator = new UI_Wnd_ScrollOptionBarMediator(this);
            this.InitViewMediator(mediator);
        }

        protected override void InitFinder()
        {
            Self_RectTransform = transform.GetComponent<RectTransform>();
            var temp_Bg = BaseView.FindObject("bg", transform);
            Bg = temp_Bg;
            Bg_RectTransform = temp_Bg.GetComponent<RectTransform>();
            var temp_BgMask = BaseView.FindObject("bgMask", transform);
            BgMask = temp_BgMask;
            BgMask_RectTransform = temp_BgMask.GetComponent<RectTransform>();
            // Content is found by its path under bgMask, so it sits inside the masked node rather
            // than directly under the root.
            var temp_Content = BaseView.FindObject("bgMask/Content", transform);
            Content = temp_Content;
            Content_RectTransform = temp_Content.GetComponent<RectTransform>();
        }
    }
}
