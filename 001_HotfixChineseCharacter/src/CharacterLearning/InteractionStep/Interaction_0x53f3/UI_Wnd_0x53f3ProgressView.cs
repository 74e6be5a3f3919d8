/*
 * Window view for the 0x53f3 progress UI. InitFinder looks up the Tuo_dong_jian_ce object, Bar,
 * the Progress fill and Pointer by path under this transform, and caches their Image and
 * RectTransform components. InitMediator wraps this view in a UI_Wnd_0x53f3ProgressMediator, which
 * then moves Progress_RectTransform and Pointer_RectTransform along x and sends Tuo_dong_jian_ce
 * on to the interaction block.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53f3
{
    public class UI_Wnd_0x53f3ProgressView : WindowView
    {
        #region 资源
        /// <summary>
        /// Asset path of this window's prefab.
        /// </summary>
        public const string AB = "z_0x53f3.seg/prefab/ui_wnd_0x53f3progress.prefab";
        #endregion
        #region 组件
        public GameObject Tuo_dong_jian_ce { get; private set; }
        public Image Tuo_dong_jian_ce_Image { get; private set; }
        public GameObject Bar { get; private set; }
        public GameObject Progress { get; private set; }
        public Image Progress_Image { get; private set; }
        public RectTransform Progress_RectTransform { get; private set; }
        public GameObject Pointer { get; private set; }
        public Image Pointer_Image { get; private set; }
        public RectTransform Pointer_RectTransform { get; private set; }
        #endregion

        #region 方法
        protected override void InitMediator()
        {
            UI_Wnd_0x53f3ProgressMediator mediator = new UI_Wnd_0x53f3ProgressMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Tuo_dong_jian_ce = BaseView.FindObject("拖动检测", transform);
            Tuo_dong_jian_ce_Image = Tuo_dong_jian_ce.GetComponent<Image>();
            Bar = BaseView.FindObject("Bar", transform);
            Progress = BaseView.FindObject("Bar/遮罩/Progress", transform);
            Progress_Image = Progress.GetComponent<Image>();
            Progress_RectTransform = Progress.GetComponent<RectTransform>();
            Pointer = BaseView.FindObject("Bar/Pointer", transform);
            Pointer_Image = Pointer.GetComponent<Image>();
            Pointer_RectTransform = Pointer.GetComponent<RectTransform>();
        }
        #endregion
    }
}
