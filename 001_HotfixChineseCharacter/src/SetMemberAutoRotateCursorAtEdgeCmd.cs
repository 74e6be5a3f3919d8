
/*
 * On TV only, finds the list manifest keyed by args[0] and forwards args[1] (a boxed int) and
 * args[2] (a boxed bool) to its edge cursor-rotation setting; elsewhere it returns at once.
 */
using Babybus.Evo.RemoteControl;


using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;


using IL = Hotfix.ChineseCharacter;



namespace Hotfix.ChineseCharacter
{
	public class SetMemberAutoRotateCursorAtEdgeCmd : BaseCommand
	{
		

		
		

		 
		
		/// <summary>
		/// 自动旋转光标到边缘
		/// </summary>
		
		public override void OnExecute(string name, object[] args)
		{
			if (!ChineseCharacterUtility.IsTV())
				return;

			var manifest = RemoteControlManager.GetManifest < RemoteControlListManifest >(args[0].ToString());
			manifest.SetMemberAutoRotateCursorAtEdge((int)args[1], (bool)args[2]);
		}
	}
	
	

}
