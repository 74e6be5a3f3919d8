/*
 * Binds the award encouragement window's prefab hierarchy to typed properties and attaches its
 * mediator. InitFinder looks up child objects by path under this transform and caches their
 * components. InitMediator then uses Award and ShareButton from that lookup to build the award and
 * share widgets, and passes the view and mediator to PureMVCUtil.InitViewMediator.
 */
using UnityEngine;
using UnityEngine.UI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_AwardEncouragementView : WindowView
    {
        public const string AB = "awardencouragement.seg/prefab/ui_wnd_awardencouragement.prefab";

        public GameObject Mask_back { get; private set; }

        public Button Mask_back_Button { get; private set; }

        public GameObject Mask { get; private set; }

        public Image Mask_Image { get; private set; }

        public GameObject AwardItem { get; private set; }

        public GameObject Award { get; private set; }

        public AwardWidget Award_Widget { get; private set; }

        public GameObject ShowingEffect { get; private set; }

        public RectTransform ShowingEffect_RectTransform { get; private set; }

        public GameObject Close { get; private set; }

        public Button Close_Button { get; private set; }

        public GameObject SafeArea { get; private set; }

        public SafeAreaAdaptiveContainer SafeArea_SafeAreaAdaptiveContainer { get; private set; }

        public GameObject ShareButton { get; private set; }

        public ShareButtonWidget ShareButton_Widget { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_AwardEncouragementMediator mediator = new UI_Wnd_AwardEncouragementMediator(this);
            // The widgets are added through the mediator before it is handed on, so both exist
            // when InitViewMediator runs; Award and ShareButton must already be set by InitFinder.
            Award_Widget = mediator.AddWidget<AwardWidget>(Award.transform);
            ShareButton_Widget = mediator.AddWidget<ShareButtonWidget>(ShareButton.transform);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Mask_back = FindObject("mask_back",  transform);
            Mask_back_Button = Mask_back.GetComponent<Button>();
            Mask = FindObject("mask",  transform);
            Mask_Image = Mask.GetComponent<Image>();
            AwardItem = FindObject("AwardItem",  transform);
            // A slash in the path reaches a nested child, so Award and ShowingEffect sit under
            // AwardItem; renaming a prefab child means updating these strings.
            Award = FindObject("AwardItem/Award",  transform);
            ShowingEffect = FindObject("AwardItem/ShowingEffect",  transform);
            ShowingEffect_RectTransform = ShowingEffect.GetComponent<RectTransform>();
            Close = FindObject("close",  transform);
            Close_Button = Close.GetComponent<Button>();
            SafeArea = FindObject("SafeArea",  transform);
            SafeArea_SafeAreaAdaptiveContainer = SafeArea.GetComponent<SafeAreaAdaptiveContainer>();
            // ShareButton only gets its GameObject here; its widget is attached in InitMediator
            // instead of read with GetComponent.
            ShareButton = FindObject("SafeArea/ShareButton",  transform);
        }
    }
}
