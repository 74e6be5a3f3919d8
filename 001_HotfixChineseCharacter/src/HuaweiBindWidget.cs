//Prefab(原预制体) Path_Ref:_com#accountcenter/prefab/account/huaweibind.prefab

using UnityEngine;
using UnityEngine.Events;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// Fills in BindBaseWidget's hooks for this binding page: a device label, the account wording
	/// from GetAccountStr, and the bound state read from a flag on UserData. InitFinder adds no
	/// lookups of its own.
	/// </summary>
	public class HuaweiBindWidget : BindBaseWidget
	{
		public const string AB = "_com#accountcenter/prefab/account/huaweibind.prefab";

		protected override string GetDeviceName()
		{
			return "华为";
		}

		protected override string GetAccountStr()
		{
			return "帐";
		}

		protected override bool IsBindThird()
		{
			return accountDataProxy.UserData.IsBindHuaWei;
		}

		protected HuaweiBindWidget(Transform transform) : base(transform)
		{
		}
		
		protected override void InitFinder()
		{
			base.InitFinder();
		}
	}
}
