
/*
 * On TV only, finds the list manifest keyed by args[0] and forwards the int in args[1] and the
 * bool in args[2] to SetWrapAround; other platforms return straight away.
 */
using Babybus.Evo.RemoteControl;


using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;


using IL = Hotfix.ChineseCharacter;



namespace Hotfix.ChineseCharacter
{
	public class SetWrapAroundCmd : BaseCommand
	{
		

		
		

		 
		
		/// <summary>
		/// 设置成员回环
		/// </summary>
		public override void OnExecute(string name, object[] args)
		{
			if (!ChineseCharacterUtility.IsTV())
				return;

			var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(args[0].ToString());
			manifest.SetWrapAround((int)args[1], (bool)args[2]);
		}
	}
	
	

}
