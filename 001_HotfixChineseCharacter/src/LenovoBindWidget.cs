//Prefab(原预制体) Path_Ref:_com#accountcenter/prefab/account/lenovobind.prefab

using UnityEngine;
using UnityEngine.Events;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// Fills in BindBaseWidget's hooks for this binding page: a device label, the account wording
	/// from GetAccountStr, and the bound state read from a flag on UserData. InitFinder adds no
	/// lookups of its own.
	/// </summary>
	public class LenovoBindWidget : BindBaseWidget
	{
		public const string AB = "_com#accountcenter/prefab/account/lenovobind.prefab";


		protected override string GetDeviceName()
		{
			return "联想";
		}

		protected override string GetAccountStr()
		{
			return "帐";
		}

		protected override bool IsBindThird()
		{
			return accountDataProxy.UserData.IsBindLenovo;
		}

		protected LenovoBindWidget(Transform transform) : base(transform)
		{
		}
		
		protected override void InitFinder()
		{
			base.InitFinder();
		}
	}
}
