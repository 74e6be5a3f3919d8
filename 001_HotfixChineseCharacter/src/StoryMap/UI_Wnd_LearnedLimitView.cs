/* 该脚本由工具自动生成 */
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// Generated view for the learned-limit window; its properties are filled by InitFinder from
    /// fixed child paths in the prefab named by AB.
    /// </summary>
    public class UI_Wnd_LearnedLimitView : WindowView
    {
        /// <summary>
        /// Asset key of the window prefab; it must match the bundle path, so renaming the prefab or
        /// bundle breaks loading.
        /// </summary>
        public const string AB = "storymapuiaddition.seg/prefab/ui_wnd_learnedlimit.prefab";
        public GameObject Mask { get; private set; }
        public Image Mask_Image { get; private set; }
        public GameObject ReviewItem { get; private set; }
        public Image ReviewItem_Image { get; private set; }
        public GameObject Cover { get; private set; }
        public Image Cover_Image { get; private set; }
        public GameObject Text { get; private set; }
        public TMPro.TextMeshProUGUI Text_TextMeshProUGUI { get; private set; }
        public GameObject Drawcards { get; private set; }
        public Image Drawcards_Image { get; private set; }
        public GameObject ChallengeTower { get; private set; }
        public Image ChallengeTower_Image { get; private set; }
        public GameObject Learnpanel { get; private set; }
        public Image Learnpanel_Image { get; private set; }
        public GameObject GotoLearnBtn { get; private set; }
        public Image GotoLearnBtn_Image { get; private set; }
        public GameObject TipParent { get; private set; }
        public GameObject Tip1 { get; private set; }
        public TMPro.TextMeshProUGUI Tip1_TextMeshProUGUI { get; private set; }
        public GameObject CloseBtn { get; private set; }
        public Image CloseBtn_Image { get; private set; }
        public GameObject Finger { get; private set; }
        public Image Finger_Image { get; private set; }

        /// <summary>
        /// Builds this window's mediator and registers it through PureMVCUtil, binding view and
        /// mediator together.
        /// </summary>
        protected override void InitMediator()
        {
            UI_Wnd_LearnedLimitMediator viewMediator = new UI_Wnd_LearnedLimitMediator(this);
            PureMVCUtil.InitViewMediator(this, viewMediator); }
        protected override void InitFinder()
        {
            // Paths are relative to this window's transform; renaming or moving a child in the
            // prefab breaks the matching lookup.
            Mask = BaseView.FindObject("_mask", transform);
            Mask_Image = Mask.GetComponent<UnityEngine.UI.Image>();
            // ReviewItem and Cover sit under the "封面" node, Cover nested inside ReviewItem, so
            // both paths change if that branch is moved.
            ReviewItem = BaseView.FindObject("封面/_reviewItem", transform);
            ReviewItem_Image = ReviewItem.GetComponent<UnityEngine.UI.Image>();
            Cover = BaseView.FindObject("封面/_reviewItem/_cover", transform);
            Cover_Image = Cover.GetComponent<UnityEngine.UI.Image>();
            Text = BaseView.FindObject("封面/题目/_text", transform);
            Text_TextMeshProUGUI = Text.GetComponent<TMPro.TextMeshProUGUI>();
            Drawcards = BaseView.FindObject("_drawcards", transform);
            Drawcards_Image = Drawcards.GetComponent<UnityEngine.UI.Image>();
            ChallengeTower = BaseView.FindObject("_challengeTower", transform);
            ChallengeTower_Image = ChallengeTower.GetComponent<UnityEngine.UI.Image>();
            Learnpanel = BaseView.FindObject("_learnpanel", transform);
            Learnpanel_Image = Learnpanel.GetComponent<UnityEngine.UI.Image>();
            GotoLearnBtn = BaseView.FindObject("_gotoLearnBtn", transform);
            GotoLearnBtn_Image = GotoLearnBtn.GetComponent<UnityEngine.UI.Image>();
            // TipParent has no component cached; only its GameObject is kept, while Tip1 beneath
            // it holds the text.
            TipParent = BaseView.FindObject("上部提示", transform);
            Tip1 = BaseView.FindObject("上部提示/Tip1", transform);
            Tip1_TextMeshProUGUI = Tip1.GetComponent<TMPro.TextMeshProUGUI>();
            // The close button sits under "SafeArea", so its path differs from the other top-level
            // children.
            CloseBtn = BaseView.FindObject("SafeArea/_closeBtn", transform);
            CloseBtn_Image = CloseBtn.GetComponent<UnityEngine.UI.Image>();
            Finger = BaseView.FindObject("_finger", transform);
            Finger_Image = Finger.GetComponent<UnityEngine.UI.Image>();
        }
    }
}
