/*
 * View for the learning window. InitFinder looks up the mask, word background and text, raw image,
 * transparent video player, sentence and term parts, close button and option group by fixed child
 * paths. InitMediator builds the mediator, attaches the option group widget and binds mediator and
 * view. InitMediator dereferences LearningWordOptionGroup, so it relies on InitFinder having run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using App.Main.TinyModule.Video;
using static Hotfix.AppCore;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 辅助学习窗口视图
    /// </summary>
    public class UI_Wnd_LearningView : WindowView
    {
        public const string AB = "historystory.seg/prefab/ui_wnd_learning.prefab";
        public GameObject Mask { get; private set; }
        public Image Mask_Image { get; private set; }
        public GameObject Content { get; private set; }
        public GameObject WordBackground { get; private set; }
        public Image WordBackground_Image { get; private set; }
        public GameObject WordText { get; private set; }
        public TextMeshProUGUI WordText_TextMeshProUGUI { get; private set; }
        public RawImage RawImage { get; private set; }
        public TransparentVideoPlayer TransparentVideoPlayer { get; private set; }
        public GameObject SentenceParent { get; private set; }
        public Image SentenceParent_Image { get; private set; }
        public GameObject TermText { get; private set; }
        public TextMeshProUGUI TermText_TextMeshProUGUI { get; private set; }
        public GameObject CloseButton { get; private set; }
        public Button CloseButton_Button { get; private set; }
        public GameObject LearningWordOptionGroup { get; private set; }
        public LearningWordOptionGroupWidget LearningWordOptionGroup_Widget { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_LearningMediator uI_Wnd_LearningMediator = new UI_Wnd_LearningMediator(this);
            // The option group widget is registered on the mediator before InitViewMediator binds
            // the mediator to this view.
            LearningWordOptionGroup_Widget = uI_Wnd_LearningMediator.AddWidget<LearningWordOptionGroupWidget>(LearningWordOptionGroup.transform);
            PureMVCUtil.InitViewMediator(this, uI_Wnd_LearningMediator);
        }

        protected override void InitFinder()
        {
            // Every path is relative to this window's root and must exist in the prefab. RawImage
            // and the video player keep only their component, while the other parts keep both the
            // object and its component.
            Mask = FindObject("Mask", transform);
            Mask_Image = Mask.GetComponent<Image>();
            Content = FindObject("内容", transform);
            WordBackground = FindObject("内容/田字格", transform);
            WordBackground_Image = WordBackground.GetComponent<Image>();
            WordText = FindObject("内容/田字格/Text", transform);
            WordText_TextMeshProUGUI = WordText.GetComponent<TextMeshProUGUI>();
            RawImage = FindObject("内容/RawImage", transform).GetComponent<RawImage>();
            TransparentVideoPlayer = FindObject("内容/VideoPlayer", transform).GetComponent<TransparentVideoPlayer>();
            SentenceParent = FindObject("内容/详细介绍/句子", transform);
            SentenceParent_Image = SentenceParent.GetComponent<Image>();
            TermText = FindObject("内容/详细介绍/组词/Text", transform);
            TermText_TextMeshProUGUI = TermText.GetComponent<TextMeshProUGUI>();
            CloseButton = FindObject("内容/Close", transform);
            CloseButton_Button = CloseButton.GetComponent<Button>();
            LearningWordOptionGroup = FindObject("内容/LearningWordOptionGroup", transform);
        }
    }

}
