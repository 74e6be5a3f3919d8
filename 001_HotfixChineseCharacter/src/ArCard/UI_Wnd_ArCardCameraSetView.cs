/*
 * Window view for the camera setting. It finds the close button and the front and back toggle
 * objects under the 选择按钮 node. It then creates UI_Wnd_ArCardCameraSetMediator, which attaches a
 * CameraSetTogWidget to each toggle, and registers it through PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class UI_Wnd_ArCardCameraSetView : WindowView
    {
        public new const string AB = "arcard.seg/prefab/ui_wnd_arcardcameraset.prefab";

        public GameObject Close { get; private set; }
        public Button Close_Button { get; private set; }
        public GameObject Toggle_f { get; private set; }
        public GameObject Toggle_b { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_ArCardCameraSetMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
                this.Close = BaseView.FindObject("关闭",transform);
                this.Close_Button = Close.GetComponent<Button>();
                this.Toggle_f = BaseView.FindObject("选择按钮/Toggle_f",transform);
                this.Toggle_b = BaseView.FindObject("选择按钮/Toggle_b",transform);
        }
    }
}
