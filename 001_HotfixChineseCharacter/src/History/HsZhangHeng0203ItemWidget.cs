/*
 * Binds an answer widget to one copper block, which is also stored as the base's _shakeTran with a
 * fixed _shakeVec3.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
	/// <summary>
	/// 汉字游戏-item
	/// </summary>
	public class HsZhangHeng0203ItemWidget : HsGameItemBaseWidget
	{
		public Transform CopperBlock { get; private set; }

		protected HsZhangHeng0203ItemWidget(Transform transform) : base(transform)
		{
			
		}

		public void SetItem(Transform item)
		{
			CopperBlock = item;
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0f);
            _shakeTran = item;
        }
	}
}
