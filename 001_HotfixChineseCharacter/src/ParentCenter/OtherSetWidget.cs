/*
 * Binds one switch to luc.VideoSwitch: the switch starts from the stored value, and each change is
 * stored and passed to the base SaveConfig.
 */
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class OtherSetWidget : SetItemBaseWidget
    {
        public GameObject VideoObj { get; private set; }

        private SwitchButtonWidget _video;

        protected OtherSetWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            VideoObj = BaseView.FindObject("汉字动画/SwitchButton", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _video = AddWidget<SwitchButtonWidget>(VideoObj.transform);
            // The two true arguments fill the toggleColor and showTag positions that
            // NightSetWidget passes by name.
            _video.Init(luc.VideoSwitch, true, true, OnClickHzVideoBtn);
        }

        private void OnClickHzVideoBtn(bool isOpen)
        {
            luc.VideoSwitch = isOpen;
            SaveConfig();
        }
    }
}
