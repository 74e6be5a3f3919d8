/*
 * View for the train setting window. InitFinder finds the 关闭 and 确定 buttons under this transform,
 * and InitMediator creates the setting mediator, which attaches their click handlers and registers
 * it through PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class UI_Wnd_TrainSettingWindowView : WindowView
    {
        public const string AB = "trainmodule.seg/prefab/ui_wnd_trainsettingwindow.prefab";

        public Button Close_Button { get; private set; }
        public Button Sure_Button { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_TrainSettingWindowMediator mediator = new UI_Wnd_TrainSettingWindowMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            this.Close_Button = BaseView.FindObject("关闭",this.transform).GetComponent<Button>();
            this.Sure_Button = BaseView.FindObject("确定",this.transform).GetComponent<Button>();
        }
    }
}
