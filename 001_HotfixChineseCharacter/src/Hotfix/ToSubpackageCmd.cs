/*
 * Forwards the item ID as BeforeIntoSubpackage and then IntoSubpackage, in that order.
 */
namespace Hotfix
{
	public class ToSubpackageCmd : BaseCommand
	{
		public override void OnExecute(string name, params object[] args)
		{
			AppCore.Facade.SendNotification(NoticeName.BeforeIntoSubpackage, args[0]);
			AppCore.Facade.SendNotification(NoticeName.IntoSubpackage, args[0]);
		}
	}
}
