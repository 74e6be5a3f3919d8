/*
 * Sets GameStateProxy.WillEnterSubpackage, which makes ItemObjBase ignore clicks and skip
 * auto-entry after downloads.
 */
namespace Hotfix
{
	/// <summary>
	/// 即将进入子包命令
	/// </summary>
	public class WillToSubpackageCmd : BaseCommand
	{
		public override void OnExecute(string name, params object[] args)
		{
			GameStateProxy gameStateProxy = AppCore.Facade.GetProxy<GameStateProxy>(GameStateProxy.NAME);
			gameStateProxy.WillEnterSubpackage = true;
		}
	}
}
