/*
 * Animates the water cube's height and swaps a ripple cover in or out to match, using an optional
 * child found by name.
 */
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7535 {
	public class WaterCubeController_026 : BaseWidgetWithSObject {

		public Transform RippleTrans { get; private set; } // 水面遮挡
		
		private bool _isFirst = true;
		private Transform _parentTrans;
		private Vector3 _coverPos;
		private Vector3 _coverEular;
		private Vector3 _coverScale;

		protected WaterCubeController_026(Transform transform) : base(transform) {
		}

		protected override void Initialize() {
			base.Initialize();
			_parentTrans = transform.parent;
		}

		// 设置底部缩放并设置遮挡
		public void SetScaleAndRipple(bool isScale) {
			// On the first call the ripple is moved up to this object's parent, so later Y-scale
			// tweens on this object no longer stretch it.
			if (_isFirst == true) {
				if (RippleTrans != null) {
					RippleTrans.SetParent(transform.parent);
				}
				_isFirst = false;
			}
			// true tweens the Y scale to 1; false tweens it to -0.2, and the ripple cover is shown
			// only in that case.
			float scaleValue = isScale == true ? 1f : -0.2f;
			// 底部
			transform.DOScaleY(scaleValue, 0.2f).SetEase(Ease.Linear).SetLink(transform.gameObject);
			
			// 遮挡
			if (RippleTrans != null) {
				RippleTrans.gameObject.SetActive(!isScale);
			}
		}
		
		protected override void InitFinder() {
			base.InitFinder();
			// RippleTrans stays null when no such child exists, and SetScaleAndRipple then only
			// tweens the scale.
			if (BaseView.FindObject("水面遮挡", transform) != null) {
				RippleTrans = BaseView.FindObject("水面遮挡", transform).transform;
			}
		}
    }
}
