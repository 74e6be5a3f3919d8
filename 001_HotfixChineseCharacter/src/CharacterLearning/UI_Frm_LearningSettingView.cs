/*
 * Binds a prefab-based settings window to its child objects. InitFinder looks up each node by path
 * under this view's transform and caches it, along with its Button or RectTransform where needed.
 * InitMediator builds the matching mediator around this view and registers it through PureMVCUtil,
 * so the mediator can reach these cached references.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning
{
    using UnityEngine;
    using DG.Tweening;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using TMPro;
    using UnityEngine.Video;

    public class UI_Frm_LearningSettingView : WindowView
    {
        /// <summary>
        /// Prefab asset path for this view; as a public const it can be read without an instance.
        /// </summary>
        public const string AB = "characterlearningjoinpart.seg/prefab/ui_frm_learningsetting.prefab";
        
        /// <summary>
        /// Filled by InitFinder; the private setters mean only this class assigns these references.
        /// </summary>
        public GameObject SettingBtn { get; private set; }
        public Button SettingBtn_Button { get; private set; }
        public RectTransform SettingBtn_RectTransform { get; private set; }
        public GameObject Tip { get; private set; }
        public RectTransform Tip_RectTransform { get; private set; }
        public Button Tip_Button { get; private set; }
        public GameObject Bubble { get; private set; }
        public GameObject WriteStyleSetting { get; private set; }
        public GameObject ReadEvaluationSetting { get; private set; }
        public GameObject SettingWindow { get; private set; }
        public GameObject SetLink { get; private set; }
        public GameObject WriteStyle { get; private set; }
        public GameObject SetAsr { get; private set; }
        public GameObject Close { get; private set; }
        public Button Close_Button { get; private set; }

        protected override void InitMediator()
        {
            // The mediator receives this view in its constructor, which gives it the properties
            // that InitFinder fills.
            UI_Frm_LearningSettingMediator viewMediator = new UI_Frm_LearningSettingMediator(this);
            PureMVCUtil.InitViewMediator(this, viewMediator);
        }

        protected override void InitFinder()
        {
            // Paths are relative to this view's transform; the button and tip sit under SafeArea,
            // the windows at the root.
            SettingBtn = BaseView.FindObject("SafeArea/_SettingBtn", transform);
            SettingBtn_Button = SettingBtn.GetComponent<Button>();
            SettingBtn_RectTransform = SettingBtn.GetComponent<RectTransform>();
            Tip = BaseView.FindObject("SafeArea/Tip", transform);
            Tip_RectTransform = Tip.GetComponent<RectTransform>();
            Tip_Button = Tip.GetComponent<Button>();
            // Bubble is found by its full path, as a child of Tip.
            Bubble = BaseView.FindObject("SafeArea/Tip/Bubble", transform);
            SettingWindow = BaseView.FindObject("SettingWindow", transform);
            // These entries are children of SettingWindow; only the closing node below has a
            // Button cached.
            SetLink = BaseView.FindObject("SettingWindow/学习环节", transform);
            WriteStyle = BaseView.FindObject("SettingWindow/写字设置", transform);
            SetAsr = BaseView.FindObject("SettingWindow/跟读测评", transform);
            Close = BaseView.FindObject("SettingWindow/关闭", transform);
            Close_Button = Close.GetComponent<Button>();
            // These two panels are root-level siblings of SettingWindow, not children of it.
            WriteStyleSetting = BaseView.FindObject("WriteStyleSetting", transform);
            ReadEvaluationSetting = BaseView.FindObject("ReadEvaluationSetting", transform);
        }
    }
}
