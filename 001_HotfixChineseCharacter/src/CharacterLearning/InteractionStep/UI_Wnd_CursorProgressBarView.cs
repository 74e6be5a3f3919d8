/*
 * Binds the cursor progress bar prefab at AB to UI_Wnd_CursorProgressBarMediator. InitFinder
 * resolves the Bar root and, by path under it, the Progress fill, the end marker, the Pointer and
 * the pointer's icon. It caches each one's Image, plus the RectTransform of Progress and Pointer,
 * which the mediator tweens by anchored x. InitMediator creates the mediator with this view and
 * registers it through PureMVCUtil.
 */
using System;
using App.Main;
using DG.Tweening;
using PureMVC.Interfaces;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using PureMVC.Patterns;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class UI_Wnd_CursorProgressBarView: WindowView
    {
        public const string AB = "globalassets.seg/prefab/ui_wnd_cursorprogressbar.prefab";
        public GameObject Bar { get; private set; }
        public GameObject Progress { get; private set; }
        public Image Progress_Image { get; private set; }
        public RectTransform Progress_RectTransform { get; private set; }
        public GameObject End { get; private set; }
        public Image End_Image { get; private set; }
        public GameObject Pointer { get; private set; }
        public Image Pointer_Image { get; private set; }
        public RectTransform Pointer_RectTransform { get; private set; }
        public GameObject Icon { get; private set; }
        public Image Icon_Image { get; private set; }
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_CursorProgressBarMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Bar = BaseView.FindObject("Bar", this.transform);
            Progress = BaseView.FindObject("Bar/遮罩/Progress", this.transform);
            Progress_Image = Progress.GetComponent<Image>();
            Progress_RectTransform = Progress.GetComponent<RectTransform>();
            // The mediator flips End's parent transform when the bar faces left.
            End = BaseView.FindObject("Bar/终点/end", this.transform);
            End_Image = End.GetComponent<Image>();
            Pointer = BaseView.FindObject("Bar/Pointer", this.transform);
            Pointer_Image = Pointer.GetComponent<Image>();
            Pointer_RectTransform = Pointer.GetComponent<RectTransform>();
            // The icon is a child of Pointer, so it moves with the pointer tweens.
            Icon = BaseView.FindObject("Bar/Pointer/icon", this.transform);
            Icon_Image = Icon.GetComponent<Image>();
        }
    }
}
