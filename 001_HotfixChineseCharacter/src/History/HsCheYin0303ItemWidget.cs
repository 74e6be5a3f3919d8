/*
 * Answer item whose instantiated item transform serves as both the scissor start point and the
 * shake target; `ShowItem` reactivates it after the block hides it for a cut.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History {
	public class HsCheYin0303ItemWidget : HsGameItemBaseWidget {
		public Transform ScissorTran { get; private set; }
		protected HsCheYin0303ItemWidget(Transform transform) : base(transform) { }
		public void SetItem(Transform item) {
			ScissorTran = item;
			_shakeTran  = item;
		}
		public override void ShowItem() {
			ScissorTran.gameObject.SetActive(true);
			base.ShowItem();
		}
	}
}
