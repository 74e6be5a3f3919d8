
/*
 * On TV only, finds the list manifest keyed by args[0] and forwards args[1] as a boxed int and
 * args[2] as a boxed bool to SetNavigationDot; other platforms skip it.
 */
using Babybus.Evo.RemoteControl;


using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;


using IL = Hotfix.ChineseCharacter;



namespace Hotfix.ChineseCharacter
{
	public class SetNavigationDotCmd : BaseCommand
	{
		

		
		

		 
		
		/// <summary>
		/// 设置指定成员 Dot 类型
		/// </summary>
		public override void OnExecute(string name, object[] args)
		{
			if (!ChineseCharacterUtility.IsTV())
				return;

			var manifest = RemoteControlManager.GetManifest <RemoteControlListManifest >(args[0].ToString());
			manifest.SetNavigationDot((int)args[1], (bool)args[2]);
		}
	}
	
	

}
