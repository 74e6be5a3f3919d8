/*
 * Answer widget remembering which scene prop it stands for; the block assigns it in InitItems.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
	public class HsXuanZang0202ItemWidget : HsGameItemBaseWidget
	{
		public Transform Item { get; private set; }

		protected HsXuanZang0202ItemWidget(Transform transform)
			: base(transform)
		{
		}

		public void SetItem(Transform item)
		{
			Item = item;
		}
	}
}
