/*
 * Runs a small question panel that other code opens and closes through notifications. A show
 * notice supplies a position, an optional prefab path and two notification names. One name is sent
 * when the panel widget reports success, the other when the close button is pressed.
 * ShowSimplePanel stores both names, moves the panel, brings it to the front and hides the app
 * back button. HideSimplePanel reverses the visible parts. The widgets are created in
 * OnInitWidget, so the show notice only works after that has run.
 */
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Frm_HlSimpleQuestionPanelMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_HlSimpleQuestionPanelMediator";

        private readonly UI_Frm_HlSimpleQuestionPanelView _view;
        private HlSimpleQuestionPanelWidget _simpleQuestionPanel;
        private HlNormalClickBaseWidget _closeButton;


        /// <summary>
        /// Notification names taken from the latest show notice; null means nothing is sent. Either
        /// callback clears both, so after the first outcome of a show, later clicks send nothing.
        /// </summary>
        private string _successCmd;
        private string _failCmd;
        

        public UI_Frm_HlSimpleQuestionPanelMediator(object viewComponent) : base(NAME, viewComponent) 
        {
            _view = viewComponent as UI_Frm_HlSimpleQuestionPanelView;
        }

        public override List<string> ListenNotices()
        {
            List<string> result = new List<string>();
            result.Add("homelandcmds_show_sinple_question_panel");
            result.Add("homelandcmds_hide_sinple_question_panel");
            result.Add("homelandcmds_sinple_question_panel_click_mask");
            return result;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "homelandcmds_show_sinple_question_panel":
                    // Argument layout: [0] the panel position, [1] a prefab path or the literal
                    // "空", [2] the success notice name, [3] the fail notice name.
                    ShowSimplePanel((Vector3)args[0], (string)args[1], (string)args[2], (string)args[3]);
                    break;
                case "homelandcmds_hide_sinple_question_panel":
                    HideSimplePanel();
                    break;
                case "homelandcmds_sinple_question_panel_click_mask":
                    SetClickMask((bool)args[0]);
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
            _simpleQuestionPanel =  this.AddWidget<HlSimpleQuestionPanelWidget>(_view.QuestionPanelPoint.transform);

            // The panel widget is initialised once, with type Gameighteen, and is then reused for
            // every show.
            _simpleQuestionPanel.InitPanel(SimplePanelType.Gameighteen);

            _closeButton = this.AddWidget<HlNormalClickBaseWidget>(_view.Back.transform);
            _closeButton.SetClickCallback(CloseCallback);
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {

        }

        #region 命令响应

        /// <summary>
        /// 显示小问题界面
        /// </summary>
        private void ShowSimplePanel(Vector3 pos, string toolPath, string successCmd, string failCmd)
        {
            // The literal "空" skips the extra prefab. Any other path is loaded synchronously
            // through Result and parented under QuestionPanelPoint, so it moves with the panel.
            if (toolPath != "空")
            {
                GameObject.Instantiate(AppCore.Res.Load<GameObject>(toolPath).Result, _view.QuestionPanelPoint.transform);
            }

            // The view is moved to the end of its siblings first and the pictogram window after
            // it. As a result the pictogram window ends up last and stays above this panel.
            _view.transform.SetAsLastSibling();

            // 确保图标在前
            Transform uiWndPictogram = AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer).Find("UI_Wnd_Pictogram(Clone)");
            uiWndPictogram.SetAsLastSibling();

            // The names are stored before ShowQuestion, so the success callback can already see
            // them.
            _successCmd = successCmd;
            _failCmd = failCmd;

            _view.QuestionPanelPoint.transform.position = pos;
            _simpleQuestionPanel.ShowQuestion(SuccessCallback);

            _closeButton.ShowButton();
            // The global back button is hidden while the panel is open; HideSimplePanel sends the
            // matching show notice.
            AppCore.Facade.SendNotification("appcmd_hide_back");

            _view.ClickMask.SetActive(true);

            // Asks the screen adapter to fit the safe-area container that holds the close button.
            UpdateAdap();
        }

        /// <summary>
        /// 隐藏小问题界面
        /// </summary>
        private void HideSimplePanel()
        {
            _simpleQuestionPanel.HideQuestion();
            _view.ClickMask.SetActive(false);
            _closeButton.HideButton();
            AppCore.Facade.SendNotification("appcmd_show_back");
        }

        #endregion


        /// <summary>
        /// This only sends the fail notice. It does not hide the panel itself, which happens only
        /// through the hide notice.
        /// </summary>
        private void CloseCallback()
        {
            if (_failCmd != null)
            {
                AppCore.Facade.SendNotification(_failCmd);
            }

            _successCmd = null;
            _failCmd = null;
        }

        private void SuccessCallback()
        {
            if (_successCmd != null)
            {
                AppCore.Facade.SendNotification(_successCmd);
            }

            _successCmd = null;
            _failCmd = null;
        }

        private void UpdateAdap()
        {
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", _view.Back.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
        }

        /// <summary>
        /// Lets other code toggle the click mask without showing or hiding the panel.
        /// </summary>
        private void SetClickMask(bool isShow)
        {
            _view.ClickMask.SetActive(isShow);
        }
    }
}
