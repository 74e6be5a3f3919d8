/*
 * A binding widget that gives its base class the display name 小米 and reads whether the current
 * user is bound from UserData.IsBindXiaoMi.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class XiaoMiBindWidget : BindBaseWidget
    {
        public const string AB = "_com#accountcenter/prefab/account/xiaomibind.prefab";
        protected override string GetDeviceName()
        {
            return "小米";
        }

        protected override bool IsBindThird()
        {
            return accountDataProxy.UserData.IsBindXiaoMi;
        }

        protected XiaoMiBindWidget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
