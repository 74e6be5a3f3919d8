/*
 * Resolves the competition bar prefab's child objects by path. When the mediator is initialised,
 * it creates a UI_Wnd_CompetitionBarMediator and registers it through PureMVCUtil. That mediator
 * then drives ParentTrans, Progress and Flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_CompetitionBarView : WindowView
    {
        /// <summary>
        /// Asset path of the prefab this view is built from.
        /// </summary>
        public const string AB = "globalassets.seg/prefab/ui_wnd_competitionbar.prefab";

        public GameObject ParentTrans { get; private set; }
        public GameObject BackGround { get; private set; }
        public Image BackGround_Image { get; private set; }
        public GameObject Mask { get; private set; }
        public Image Mask_Image { get; private set; }
        public RectTransform Progress { get; private set; }
        public Image Progress_Image { get; private set; }
        public RectTransform Flag { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_CompetitionBarMediator mediator = new UI_Wnd_CompetitionBarMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // Every lookup is relative to this view's transform. Progress and Flag must carry a
            // RectTransform, and the background, mask and progress objects must carry an Image.
            ParentTrans = FindObject("进度条", transform); 
            BackGround = FindObject("进度条/底板", transform);
            BackGround_Image = BackGround.GetComponent<Image>();
            Mask = FindObject("进度条/遮罩", transform);
            Mask_Image = Mask.GetComponent<Image>();
            Progress = FindObject("进度条/遮罩/进度条", transform).GetComponent<RectTransform>();
            Progress_Image = Progress.GetComponent<Image>();
            Flag = FindObject("进度条/游标", transform).GetComponent<RectTransform>();
        }
    }
}
