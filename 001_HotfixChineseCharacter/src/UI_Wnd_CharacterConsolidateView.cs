/*
 * Looks up the consolidation window's scene objects by path under its transform and caches them,
 * with their components, in read-only properties that the mediator drives. It also creates the
 * mediator bound to this view.
 */
using UnityEngine;
using UnityEngine.UI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_CharacterConsolidateView: WindowView{
        
        /// <summary>
        /// Asset path of the window prefab.
        /// </summary>
        public const string AB = "characterconsolidate.seg/prefab/ui_wnd_characterconsolidate.prefab";
        
        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }
        public GameObject Center { get; private set; }
        public GameObject CompleteImg { get; private set; }
        /// <summary>
        /// CompleteTran and CompleteImg refer to the same object; likewise TipImageTran, TipImage
        /// and TipImg.
        /// </summary>
        public RectTransform CompleteTran { get; private set; }
        public GameObject TipImg { get; private set; }
        public RectTransform TipImageTran { get; private set; }
        public Image TipImage { get; private set; }
        public GameObject Characters { get; private set; }
        public GameObject RDuobao { get; private set; }
        /// <summary>
        /// The wave properties hold the RectTransform directly, unlike the GameObject-first pairs
        /// above.
        /// </summary>
        public RectTransform TopWaveTran { get; private set; }
        public Image TopWaveTran_Image { get; private set; }
        public RectTransform BottomWaveTran { get; private set; }
        public Image BottomWaveTran_Image { get; private set; }
        public GameObject BackButton { get; private set; }
        public Button BackButton_Button { get; private set; }
        public GameObject LearnButton { get; private set; }
        public Button LearnButton_Button { get; private set; }
        public SafeAreaAdaptiveContainer SafeAreaAdaptiveContainer { get; private set; }
        

        /// <summary>
        /// Creates the mediator with this view and registers it through PureMVCUtil. The mediator's
        /// constructor casts the view back to read these properties.
        /// </summary>
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_CharacterConsolidateMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Paths are relative to this transform and must match the prefab hierarchy. Characters
        /// must have at least six children for the mediator's widgets.
        /// </summary>
        protected override void InitFinder()
        {
            Bg = BaseView.FindObject("_Bg", transform);
            Bg_Image = Bg.GetComponent<Image>();
            Center = BaseView.FindObject("_Center", transform);
            CompleteImg = BaseView.FindObject("_Center/complete/Image", transform);
            CompleteTran = CompleteImg.GetComponent<RectTransform>();
            TipImg = BaseView.FindObject("_Center/学习结果/Image", transform);
            TipImageTran = TipImg.GetComponent<RectTransform>();
            TipImage = TipImg.GetComponent<Image>();
            Characters = BaseView.FindObject("_Center/字列表", transform);
            RDuobao = BaseView.FindObject("_Center/汉字@多宝成功_NOani_0", transform);
            TopWaveTran = BaseView.FindObject("Wave0", transform).GetComponent<RectTransform>();
            TopWaveTran_Image = TopWaveTran.GetComponent<Image>();
            BottomWaveTran = BaseView.FindObject("Wave1", transform).GetComponent<RectTransform>();
            BottomWaveTran_Image = BottomWaveTran.GetComponent<Image>();
            BackButton = BaseView.FindObject("BackButton", transform);
            BackButton_Button = BackButton.transform.GetComponent<Button>();
            LearnButton = BaseView.FindObject("SafeArea/学习报告", transform);
            LearnButton_Button = LearnButton.GetComponent<Button>();
            // SafeArea is both the parent of the report button and the container sent with the
            // screen-adaptation notice.
            SafeAreaAdaptiveContainer = BaseView.FindObject("SafeArea", transform).GetComponent<SafeAreaAdaptiveContainer>();
        }
    }
}
