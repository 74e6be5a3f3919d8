
/*
 * On TV only, finds the list manifest keyed by args[0] and sets the navigation mode of the member
 * given by args[1]; args[2] must be a boxed RemoteControlNavigation.Mode value.
 */
using Babybus.Evo.RemoteControl;


using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;


using IL = Hotfix.ChineseCharacter;



namespace Hotfix.ChineseCharacter
{
	public class SetNavigationModeCmd : BaseCommand
	{
		

		
		

		 
		
		/// <summary>
		/// 设置上下左右导航方式
		/// </summary>
		public override void OnExecute(string name, object[] args)
		{
			if (!ChineseCharacterUtility.IsTV())
				return;

			var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(args[0].ToString());
			manifest.SetNavigationMode((int)args[1], (RemoteControlNavigation.Mode)args[2]);
		}
	}
	
	

}
