/*
 * Handles the BeforeIntoSubpackage notice, which ToSubpackageCmd sends just before IntoSubpackage;
 * OnExecute does no work.
 */
using Babybus.Evo.Product;
using Babybus.Evo.Product.Analytics;
using Babybus.Evo.SubAppSys;
using XPI;

namespace Hotfix
{
	/// <summary>
	/// 进入子包之前的逻辑
	/// </summary>
	public class BeforeIntoSubpackageCmd : BaseCommand
	{
		public override void OnExecute(string name, params object[] args)
		{
		}
	}
}
