/*
 * Holds the settlement window's prefab references. InitFinder resolves each named child under the
 * window's transform by path and caches its Image, RectTransform, Button or safe-area component,
 * and InitMediator builds the settlement mediator around this view. The mediator reads these
 * properties to animate the waves, banners and reward slots, so renaming or moving a child in the
 * prefab means changing the matching path here.
 */
using UnityEngine;
using UnityEngine.UI;
using static XPI.Log;
using ILRuntime.Redstone;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Wnd_CcourseSettlementView : WindowView
    {
        /// <summary>
        /// Asset path of the window prefab.
        /// </summary>
        public const string AB = "connectingcourses.seg/prefab/ui_wnd_ccoursesettlement.prefab";
        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }

        public GameObject TopWaveTran { get; private set; }
        /// <summary>
        /// GuideWave_1
        /// </summary>
        public Image TopWaveTran_Image { get; private set; }
        /// <summary>
        /// The mediator offsets this and tweens it back to its captured position; the same applies
        /// to the bottom wave.
        /// </summary>
        public RectTransform TopWaveTran_RectTransform { get; private set; }

        public GameObject BottomWaveTran { get; private set; }
        /// <summary>
        /// GuideWave_2
        /// </summary>
        public Image BottomWaveTran_Image { get; private set; }
        public RectTransform BottomWaveTran_RectTransform { get; private set; }

        public GameObject Center { get; private set; }


        public GameObject TipImg { get; private set; }
        /// <summary>
        /// bg1
        /// </summary>
        public Image TipImg_Image { get; private set; }
        public RectTransform TipImg_RectTransform { get; private set; }

        public GameObject CompleteImg { get; private set; }
        /// <summary>
        /// Image
        /// </summary>
        public Image CompleteImg_Image { get; private set; }
        public RectTransform CompleteImg_RectTransform { get; private set; }

        /// <summary>
        /// Parent of the character slots. Each slot's child 1 holds the text and child 3 holds the
        /// flower, and the mediator hides one spare slot when there are more slots than characters.
        /// </summary>
        public GameObject Characters { get; private set; }

        /// <summary>
        /// Poem title slot, using the same child 1 text and child 3 flower layout as a character
        /// slot.
        /// </summary>
        public GameObject Poetry { get; private set; }

        /// <summary>
        /// The mediator scales this banner and fires its "Play" animator trigger.
        /// </summary>
        public GameObject RDuobao { get; private set; }

        public GameObject SafeArea { get; private set; }
        public SafeAreaAdaptiveContainer SafeArea_SafeAreaAdaptiveContainer { get; private set; }

        /// <summary>
        /// Anchor where the player-info prefab is placed; without that widget, flowers fly to this
        /// position instead.
        /// </summary>
        public GameObject PlayInfo { get; private set; }

        public GameObject BackButton { get; private set; }
        /// <summary>
        /// 整个背景要点击关闭
        /// </summary>
        public Button BackButton_Button { get; private set; }


        /// <summary>
        /// Passes this view to the mediator, which keeps it as its typed view, and then hands both
        /// to PureMVCUtil.
        /// </summary>
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_CcourseSettlementMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Finds each object by its child path, then reads its components from that object, so the
        /// order within each group matters.
        /// </summary>
        protected override void InitFinder()
        {this.Bg = BaseView.FindObject("_Bg", this.transform);
            this.Bg_Image = this.Bg.GetComponent<Image>();
this.TopWaveTran = BaseView.FindObject("Wave0", this.transform);
            this.TopWaveTran_Image = this.TopWaveTran.GetComponent<Image>();
            this.TopWaveTran_RectTransform = this.TopWaveTran.GetComponent<RectTransform>();
this.BottomWaveTran = BaseView.FindObject("Wave1", this.transform);
            this.BottomWaveTran_Image = this.BottomWaveTran.GetComponent<Image>();
            this.BottomWaveTran_RectTransform = this.BottomWaveTran.GetComponent<RectTransform>();
this.Center = BaseView.FindObject("_Center", this.transform);
this.TipImg = BaseView.FindObject("_Center/学习结果/Image", this.transform);
            this.TipImg_Image = this.TipImg.GetComponent<Image>();
            this.TipImg_RectTransform = this.TipImg.GetComponent<RectTransform>();
this.CompleteImg = BaseView.FindObject("_Center/complete/Image", this.transform);
            this.CompleteImg_Image = this.CompleteImg.GetComponent<Image>();
            this.CompleteImg_RectTransform = this.CompleteImg.GetComponent<RectTransform>();
this.Characters = BaseView.FindObject("_Center/字列表", this.transform);
this.Poetry = BaseView.FindObject("_Center/古诗标题", this.transform);
this.RDuobao = BaseView.FindObject("_Center/汉字@多宝成功_NOani_0", this.transform);
this.SafeArea = BaseView.FindObject("SafeArea", this.transform);
            this.SafeArea_SafeAreaAdaptiveContainer = this.SafeArea.GetComponent<SafeAreaAdaptiveContainer>();
this.PlayInfo = BaseView.FindObject("SafeArea/PlayInfo位置", this.transform);
this.BackButton = BaseView.FindObject("BackButton", this.transform);
            this.BackButton_Button = this.BackButton.GetComponent<Button>();
            
        }
    }
}
