/*
 * View for the write-step window. InitFinder looks up its child objects by path under the window's
 * transform. InitMediator then chooses which mediator drives the window. Panel is the object the
 * mediators slide and scale, and ClickMask is the tap area used for quick writing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cysharp.Threading.Tasks;
using XPI;
using static XPI.Res;
using Object = UnityEngine.Object;
using Hotfix.ChineseCharacter.Table;
using DG.Tweening;
using static Hotfix.AppCore;
using System;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class UI_Wnd_WriteStepPanelView : WindowView
    {
        public const string AB = "writestep.seg/prefab/ui_wnd_writesteppanel.prefab";

        public GameObject Panel { get; private set; }
        public RectTransform Panel_RectTransform { get; private set; }
        public GameObject PaperBg { get; private set; }
        public Image PaperBg_Image { get; private set; }
        public GameObject Pinyin { get; private set; }
        public TextMeshProUGUI Pinyin_TextMeshProUGUI { get; private set; }
        public GameObject ClickMask { get; private set; }

        protected override void InitMediator()
        {
            // When GameProxy says a stroke course is running, the connecting-course mediator takes
            // over and the standard write-step mediator is never created.
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            if (gameProxy.isStrokeCourse)
            {
                Hotfix.ChineseCharacter.ConnectingCourses.UI_Wnd_CWriteStepPanelMediator aui_Wnd_WriteStepPanelMediator = new Hotfix.ChineseCharacter.ConnectingCourses.UI_Wnd_CWriteStepPanelMediator(this);
                PureMVCUtil.InitViewMediator(this, aui_Wnd_WriteStepPanelMediator);
                // The connecting-course path hides the mask here. The standard mediator hides it
                // itself in OnRegistered.
                ClickMask.SetActive(false);
                return;
            }

            UI_Wnd_WriteStepPanelMediator ui_Wnd_WriteStepPanelMediator = new UI_Wnd_WriteStepPanelMediator(this);
            PureMVCUtil.InitViewMediator(this, ui_Wnd_WriteStepPanelMediator);

        }

        protected override void InitFinder()
        {
            // Paths are relative to this window's transform. Panel_RectTransform comes from this
            // same "RightCenter" object, so moving it moves the character sheet and the pinyin
            // text with it.
            Panel = BaseView.FindObject("RightCenter", transform);
            Panel_RectTransform = Panel.GetComponent<RectTransform>();
            PaperBg = BaseView.FindObject("RightCenter/字面板", transform);
            PaperBg_Image = PaperBg.GetComponent<Image>();
            Pinyin = BaseView.FindObject("RightCenter/拼音tmp", transform);
            Pinyin_TextMeshProUGUI = Pinyin.GetComponent<TextMeshProUGUI>();
            ClickMask = BaseView.FindObject("ClickMask", transform);
        }

    }
}
