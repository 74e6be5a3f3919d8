/*
 * Binds the test-report window prefab. InitFinder looks up its report panel, accuracy bar and
 * texts, word-list container, no-report panel and buttons by path under the window's transform and
 * caches their components. InitMediator then creates a UI_Wnd_TestingReportMediator, which toggles
 * these objects and fills them, and initialises it through PureMVCUtil.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_TestingReportView : WindowView
    {
        /// <summary>
        /// Asset path of the window prefab, made of a bundle segment and a prefab path inside it.
        /// </summary>
        public const string AB = "storymapuiaddition.seg/prefab/ui_wnd_testingreport.prefab";

        public UnityEngine.GameObject Report { get; private set; }

        public UnityEngine.GameObject Rate { get; private set; }
        /// <summary>
        /// The mediator sets this image's fillAmount to the accuracy divided by 100.
        /// </summary>
        public UnityEngine.UI.Image Rate_Image { get; private set; }

        public UnityEngine.GameObject AccuracyText { get; private set; }
        public TMPro.TextMeshProUGUI AccuracyText_TextMeshProUGUI { get; private set; }

        public UnityEngine.GameObject Label { get; private set; }
        public TMPro.TextMeshProUGUI Label_TextMeshProUGUI { get; private set; }

        /// <summary>
        /// Parent under which the mediator creates word-item instances.
        /// </summary>
        public UnityEngine.GameObject Content { get; private set; }

        public UnityEngine.GameObject NoReport { get; private set; }

        public UnityEngine.GameObject TryAgain { get; private set; }
        public UnityEngine.UI.Button TryAgain_Button { get; private set; }

        public UnityEngine.GameObject CloseButton { get; private set; }
        public UnityEngine.UI.Button CloseButton_Button { get; private set; }

        public UnityEngine.GameObject Title { get; private set; }

        public UnityEngine.GameObject Background { get; private set; }

        /// <summary>
        /// No widgets are attached here. The mediator creates its word-item widgets later, when it
        /// shows a report.
        /// </summary>
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_TestingReportMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Paths are relative to this window's transform. Report and NoReport are sibling panels
        /// that the mediator shows one at a time.
        /// </summary>
        protected override void InitFinder()
        {
            Report = BaseView.FindObject("Report", transform);

            Rate = BaseView.FindObject("Report/Accuracy/Rate", transform);
            Rate_Image = this.Rate.GetComponent<UnityEngine.UI.Image>();

            AccuracyText = BaseView.FindObject("Report/Accuracy/AccuracyText", transform);
            AccuracyText_TextMeshProUGUI = this.AccuracyText.GetComponent<TMPro.TextMeshProUGUI>();

            Label = BaseView.FindObject("Report/Label", transform);
            Label_TextMeshProUGUI = this.Label.GetComponent<TMPro.TextMeshProUGUI>();

            Content = BaseView.FindObject("Report/ScrollView/Content", transform);

            NoReport = BaseView.FindObject("NoReport", transform);

            TryAgain = BaseView.FindObject("TryAgain", transform);
            TryAgain_Button = this.TryAgain.GetComponent<UnityEngine.UI.Button>();

            CloseButton = BaseView.FindObject("CloseButton", transform);
            CloseButton_Button = this.CloseButton.GetComponent<UnityEngine.UI.Button>();

            Title = BaseView.FindObject("Title", transform);

            Background = BaseView.FindObject("Background", transform);
        }
    }
}
