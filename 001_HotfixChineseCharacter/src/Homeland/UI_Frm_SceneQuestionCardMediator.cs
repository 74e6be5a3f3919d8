/*
 * Drives a scene question card window that is opened with data and closed by itself. When it is
 * shown, it reads a tool type, a string and a position from the view data. It hooks up the close
 * button, picks a title layout from the tool type and hands everything to a title widget. The
 * widget reports back through three callbacks: one when setup ends, one when the question is
 * finished and one at settlement. Settlement and the close button both close the window, restore
 * the back button and stop voices. They send different notices, and only settlement includes the
 * tool type.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;
using Hotfix.ChineseCharacter.Main;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Frm_SceneQuestionCardMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_SceneQuestionCardMediator";

        private readonly UI_Frm_SceneQuestionCardView _view;
        private HlQuestionCardTitleWidget _titleWidget;
        private HlNormalClickBaseWidget _closeCallback;

        /// <summary>
        /// Kept from the view data so that the settlement notice can report which tool card was
        /// finished.
        /// </summary>
        private SceneToolType _sceneToolType;

        public UI_Frm_SceneQuestionCardMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_SceneQuestionCardView;
        }

        /// <summary>
        /// The list is empty, so no notices are routed here, and HandleNotices has nothing to
        /// handle.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> result = new List<string>();
            return result;
        }

        public override void HandleNotices(string name, object[] args)
        {

        }

        public override void OnInitData()
        {
            
        }

        public override void OnShowed()
        {
			

            base.OnShowed();
            // Expected view data layout: [0] a SceneToolType, [1] the string kou, [2] a Vector3
            // point that is passed on to the title widget.
            _sceneToolType = (SceneToolType)(_view.data[0]);
            string kou = (string)(_view.data[1]);
            Vector3 point = (Vector3)(_view.data[2]);

            string typeString = _sceneToolType.ToString();
            AppCore.Facade.SendNotification("appcmd_hide_back");

            // A close-button widget is added under SafeArea/Close on each show.
            _closeCallback = this.AddWidget<HlNormalClickBaseWidget>(_view.gameObject.transform.Find("SafeArea/Close"));
            _closeCallback.SetClickCallback(OnClickCloseCallback);

            UpdateAdaptiveContainer();

            XPI.Log.Info(string.Format("{0}++{1}++{2}", _sceneToolType, kou, _view.gameObject.transform.name));

            // The tool type chooses the child node under 拼词互动页面. 鱼 and 虾 use 一个字, 菠萝 and 芝士 use
            // 两个字, and every other value, including unlisted ones, uses 三个字.
            switch (_sceneToolType)
            {
                // 字卡道具 == 一个字
                case SceneToolType.字卡道具_鱼:
                case SceneToolType.字卡道具_虾:
                    _titleWidget = this.AddWidget<HlQuestionCardTitleWidget>(_view.gameObject.transform.Find("拼词互动页面/一个字").transform);
                    break;
                case SceneToolType.字卡道具_菠萝:
                case SceneToolType.字卡道具_芝士:
                    _titleWidget = this.AddWidget<HlQuestionCardTitleWidget>(_view.gameObject.transform.Find("拼词互动页面/两个字").transform);
                    break;
                case SceneToolType.字卡道具_哈密瓜:
                case SceneToolType.字卡道具_鸡翅串:
                case SceneToolType.字卡道具_香肠串:
                case SceneToolType.字卡道具_土豆串:
                case SceneToolType.字卡道具_玉米串:
                default:
                    _titleWidget = this.AddWidget<HlQuestionCardTitleWidget>(_view.gameObject.transform.Find("拼词互动页面/三个字").transform);
                    break;
            }
            // Strips the prefix to leave the display word. For example, 字卡道具_菠萝 becomes 菠萝.
            typeString = typeString.Replace("字卡道具_", "");

            _titleWidget.InitTitleData(_sceneToolType, kou, typeString, point, InitEndCallback, FinishQuestionCallback, SettlementCallback);
        }

        private void UpdateAdaptiveContainer()
        {
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", _view.gameObject.transform.Find("SafeArea").GetComponent<SafeAreaAdaptiveContainer>());
        }

        private void InitEndCallback()
        {
            // Removes this window's own click mask and asks the homeland and homeland park screens
            // to drop theirs, so input is released only once the widget has finished setting up.
            _view.gameObject.transform.Find("ClickMask").gameObject.SetActive(false);

            AppCore.Facade.SendNotification("homelandcmds_hide_click_mask");
            AppCore.Facade.SendNotification("homelandparkcmds_hide_click_mask");
        }

        private void FinishQuestionCallback()
        {
            // Hides the close button once the question is answered, so from then on the window
            // closes only through SettlementCallback.
            _closeCallback.gameObject.SetActive(false);
        }

        private void SettlementCallback()
        {
            AppCore.UI.Close(UIs.FrmSceneQuestionCard);
            AppCore.Facade.SendNotification("appcmd_show_back");
            AppCore.Facade.SendNotification("homelandscenetoolcardcmds_finish_question_card", _sceneToolType);
            // Stops voices playing for the card; the close path stops them the same way.
            Audio.Voice.StopAll(false, true);
        }

        private void OnClickCloseCallback()
        {
            AppCore.UI.Close(UIs.FrmSceneQuestionCard);
            AppCore.Facade.SendNotification("appcmd_show_back");
            AppCore.Facade.SendNotification("homelandscenetoolcardcmds_close_question_paenl_by_close_button");
            Audio.Voice.StopAll(false, true);
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {

        }

    }
}
