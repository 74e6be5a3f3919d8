/*
 * Item widget that takes a clump's grass child and its second child as the foot, and makes the
 * grass the target of the item's shake.
 */
using UnityEngine;

namespace Hotfix
{
	namespace ChineseCharacter.History
	{
		public class HsCangJie0302ItemWidget : HsGameItemBaseWidget
		{
			public UnityEngine.Transform CaoCong { get; private set; }
			public Transform Foot { get; private set; }

			protected HsCangJie0302ItemWidget(Transform transform) : base(transform)
			{
			}

			public void SetItem(Transform item)
			{
				CaoCong = item.Find("新汉字-仓颉关卡-草丛");
				Foot = item.GetChild(1);
				_shakeVec3 = new Vector3(0.1f, 0.1f, 0);
				_shakeTran = CaoCong;
			}
		}
	}
}
