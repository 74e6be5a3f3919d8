/*
 * Holds the progress bar window: finds the "_Bar" child with its Image and RectTransform, and
 * creates the mediator that slides and fills it.
 */
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 汉字学习-进度条界面
    /// </summary>
    public class UI_Frm_CharacterProgressBarView : WindowView
    {
        /// <summary>
        /// Asset path of this window's prefab.
        /// </summary>
        public const string AB = "characterlearningmanager.seg/prefab/ui_frm_characterprogressbar.prefab";
        public GameObject Bar { get; private set; }

        public Image Bar_Image { get; private set; }
        public RectTransform Bar_RectTransform { get; private set; }

        /// <summary>
        /// Passes this view as the mediator's view component, which the mediator casts back to
        /// reach Bar_RectTransform.
        /// </summary>
        protected override void InitMediator()
        {
            // 初始化界面主体
            UI_Frm_CharacterProgressBarMediator mediator = new UI_Frm_CharacterProgressBarMediator(this);

            // 绑定Mediator，初始化Widget,注册事件点击和通知
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// The prefab must contain a "_Bar" child carrying an Image and a RectTransform.
        /// </summary>
        protected override void InitFinder()
        {
            Bar = FindObject("_Bar", transform);
            Bar_Image = Bar.GetComponent<Image>();
            Bar_RectTransform = Bar.GetComponent<RectTransform>();
        }
    }
}
