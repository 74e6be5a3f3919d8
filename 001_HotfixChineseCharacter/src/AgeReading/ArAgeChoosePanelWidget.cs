/*
 * Builds and drives the age chooser panel. InitPanel creates one ArAgeChooseClickWidget per age
 * type from 全龄段 through 七, plus a close button that sends a hide notification. Choosing a new age
 * marks it selected on every button, locks all of them, and sends the update notification with the
 * new age. HidePanel unlocks the buttons and resets their scale again. ShowPanel and HidePanel
 * bind and unbind the close button's escape handling as a pair.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArAgeChoosePanelWidget : BaseWidget
    {
        private AgeReadingProxy.AgeType _currentAgeType;
        private List<ArAgeChooseClickWidget> _chooseClicks;
        private ArNormalClickBaseWidget _closeClickWidget;

        private ArAgeChooseClickWidget _curChooseItem;

        protected ArAgeChoosePanelWidget(Transform transform) : base(transform)
        {
        }

        public void InitPanel(AgeReadingProxy.AgeType ageType)
        {
            _currentAgeType = ageType;
            _chooseClicks = new List<ArAgeChooseClickWidget>();
            // Walks each integer value from 全龄段 to 七 inclusive. Each value's ToString names the
            // child object under 年龄选择栏, so those names must match the enum names.
            for (AgeReadingProxy.AgeType i = AgeReadingProxy.AgeType.全龄段; i <= AgeReadingProxy.AgeType.七; i++)
            {
                var widget = AddWidget<ArAgeChooseClickWidget>(BaseView.FindObject("年龄选择栏/" + i.ToString(), transform)
                        .transform);
                _chooseClicks.Add(widget);
                _chooseClicks[_chooseClicks.Count - 1].SetClickData(i, OnClickCallback);
                if (i == ageType)
                {
                    _curChooseItem = widget;
                }
            }
            // If ageType matched none of the buttons, _curChooseItem stays null and nothing starts
            // selected.
            _curChooseItem?.SetIsSelect(ageType);
           
            _closeClickWidget =
                AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("关闭", transform).transform);
            _closeClickWidget.SetClickCallback(ClosePanelCallback);
        }

        public void ShowPanel()
        {
            gameObject.SetActive(true);
            _closeClickWidget?.BindEscapeHandler();
        }

        public void HidePanel()
        {
            gameObject.SetActive(false);
            for (int i = 0; i < _chooseClicks.Count; i++)
            {
                _chooseClicks[i].ReSetClickState();
            }
            _closeClickWidget?.UnBindEscapeHandle();
        }

        private void OnClickCallback(AgeReadingProxy.AgeType ageType)
        {
            // Choosing the age already current sends no notification. The clicked button has
            // already locked itself in its own ClickCallback.
            if (ageType == _currentAgeType)
            {
                return;
            }

            _currentAgeType = ageType;
            // Every button stays locked until HidePanel calls ReSetClickState, so no second choice
            // can be sent while the panel stays open.
            for (int i = 0; i < _chooseClicks.Count; i++)
            {
                _chooseClicks[i].SetIsSelect(ageType);
                _chooseClicks[i].SetIsCanClick(false);
            }

            AppCore.Facade.SendNotification("armainpanelcmds_update_age_choose", _currentAgeType);
        }

        private void ClosePanelCallback()
        {
            AppCore.Facade.SendNotification("armainpanelcmds_hide_age_choose_panel");
        }
    }
}
