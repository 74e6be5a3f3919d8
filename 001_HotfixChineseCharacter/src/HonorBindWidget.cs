//Prefab(原预制体) Path_Ref:_com#accountcenter/prefab/account/honorbind.prefab

using UnityEngine;
using UnityEngine.Events;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// Supplies BindBaseWidget with this binding page's texts, a bind-info heading and a device
	/// label. It reads the bound state from a flag on accountDataProxy.UserData, and the rest of
	/// the binding flow is left to the base class.
	/// </summary>
	public class HonorBindWidget : BindBaseWidget
	{
		public const string AB = "_com#accountcenter/prefab/account/honorbind.prefab";

		protected override string GetBindInfoString()
		{
			return "账号绑定";
		}

		protected override string GetDeviceName()
		{
			return "荣耀";
		}

		protected override bool IsBindThird()
		{
			return accountDataProxy.UserData.IsBindHonor;
		}

		protected HonorBindWidget(Transform transform) : base(transform)
		{
		}
		
		protected override void InitFinder()
		{
			base.InitFinder();
		}
	}
}
