/*
 * Window view for the prefab at path AB. InitMediator creates UI_Wnd_ChangeVerifyPasswordMediator
 * and registers it through PureMVCUtil. After the base lookups, InitFinder finds the 重置密码验证 and
 * 修改密码 children by name.
 */
namespace Hotfix.ChineseCharacter.ParentCenter
{
    using XPI;
    using UnityEngine;

    public class UI_Wnd_ChangeVerifyPasswordView : WindowView
    {
        public const string AB = "parentcenter.seg/prefab/ui_wnd_changeverifypassword.prefab";
        public GameObject Verification { get; private set; }
        public GameObject ChangePassword { get; private set; }

                protected override void InitMediator()
        {
            var mediator = new UI_Wnd_ChangeVerifyPasswordMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            Verification = BaseView.FindObject("重置密码验证", transform);
            ChangePassword = BaseView.FindObject("修改密码", transform);
        }
    }
}
