/*
 * Wraps the scene camera and its two child cameras. It copies the main field of view to both
 * children, toggles the prop camera, and moves or shakes the camera rig.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
	public class OpenGiftSceneCamWidget : BaseWidget
	{
		public Camera SelfCamera { get; private set; }
		public Camera UpUICamera { get; private set; }
		public Camera PropCamera { get; private set; }

		public void SetSameCameraFOV()
		{
			var fov = SelfCamera.fieldOfView;

			UpUICamera.fieldOfView = fov;
			PropCamera.fieldOfView = fov;
		}

		public void SetPropCamEnable(bool isEnable)
		{
			PropCamera.enabled = isEnable;
		}

		/// <summary>
		/// Moves, rotates and scales the rig together to match target over time, then runs complete
		/// if one is given. The sequence is returned so callers can chain it or kill it. Its target
		/// is this transform, so killing this transform's tweens ends it as well.
		/// </summary>
		public Sequence DoChangeToTarget(Transform target, float time, TweenCallback complete = null, Ease moveEase = Ease.Unset, Ease rotateEase = Ease.Unset, Ease scaleEase = Ease.Unset)
		{
			var seq = DOTween.Sequence();
			seq.SetLink(gameObject);
			seq.SetTarget(transform);

			seq.Append(transform.DOMove(target.position, time).SetEase(moveEase).SetLink(gameObject))
				.Join(transform.DORotateQuaternion(target.rotation, time).SetEase(rotateEase).SetLink(gameObject))
				.Join(transform.DOScale(target.localScale, time).SetEase(scaleEase).SetLink(gameObject));

			if (complete != null)
			{
				seq.AppendCallback(complete);
			}
			return seq;
		}

		public void ShakePosition(Vector3 strength)
		{
			// Completing the running tweens first means the shake starts from the final pose of
			// any move, rather than running alongside it.
			transform.DOKill(true);

			transform.DOShakePosition(0.5f, strength).SetDelay(0.15f).SetLink(gameObject);
		}

		protected OpenGiftSceneCamWidget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			SelfCamera = this.transform.GetComponent<Camera>();
			UpUICamera = BaseView.FindObject("UpUICamera", transform).GetComponent<Camera>();
			PropCamera = BaseView.FindObject("PropCamera", transform).GetComponent<Camera>();
		}
	}
}
