/*
 * Carries the car along a waypoint route over a jump platform and lands it on the far side.
 * TriggerEnterPerform picks the route direction from the side the car entered and builds the path.
 * It then parents the car to a carrier transform and runs one timed sequence. That sequence swaps
 * the launch and landing effects, plays sounds and hands control back at 3 s. _isPlaying ignores
 * new entries until then. InitFinder must first cache the two effect slots and their swappable
 * assets.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
	public class CtpJumpPlatformWidget : ContraptionWidget
	{
		private bool _isPlaying = false;
		private Tween _jumpTween;
		public const string AB = "vehicleworld/prefab/contraptions/ctpjumpplatform.prefab";
		private Renderer[] _effectRds;
		private Material[] _effectMats;
		private Animator[] _effectAnims;
		private RuntimeAnimatorController[] _effectAcs;
		public GameObject[] effects;
		private Transform _wpsParent;
		private Transform _jumpTrans;
		public GameObject carEffect;

		protected CtpJumpPlatformWidget(Transform transform) : base(transform) { }

		protected override void InitFinder() {
			base.InitFinder();
			_wpsParent = BaseView.FindObject("wps", transform).transform;
			_jumpTrans = BaseView.FindObject("JumpTrans", transform).transform;
			carEffect = BaseView.FindObject("汽车拖尾", transform);
			effects = new GameObject[2] { transform.GetChild(3).GetChild(1).gameObject, transform.GetChild(4).GetChild(1).gameObject };
			_effectRds = new Renderer[2];
			_effectAcs = new RuntimeAnimatorController[2];
			_effectMats = new Material[2];
			_effectAnims = new Animator[2];
			// Caches each loaded effect's renderer, material, animator and controller, so the
			// sequence can give either slot the look first loaded into effects[0] or effects[1].
			for (int i = 0; i < 2; i++) {
				Transform effectTrans = App.Main.EffectManager.Load(effects[i].GetComponent<EffectHolder>().Address, effects[i].transform);
				_effectRds[i] = effectTrans.GetChild(0).GetChild(0).GetComponent<Renderer>();
				_effectMats[i] = _effectRds[i].material;
				_effectAnims[i] = effectTrans.GetComponent<Animator>();
				_effectAcs[i] = _effectAnims[i].runtimeAnimatorController;
			}
		}

		public override void TriggerEnterPerform(Transform enterTrans) {
			if (_isPlaying) {
				return;
			}
			_isPlaying = true;
			base.TriggerEnterPerform(enterTrans);
			AppCore.Facade.SendNotification("appcmd_shielding_all_operation");
			AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
			int dir = 1;
			// An entry angle under 90° from the platform's right axis keeps the waypoints as
			// authored (dir = 1). Otherwise the route turns 180° about up and runs the other way.
			// For example, a car 2 units along right gives 0° and dir = 1.
			if (Vector3.Angle(enterTrans.position - transform.position, transform.right) < 90) {
				_wpsParent.localEulerAngles = Vector3.zero;
				dir = 1;
			} else {
				_wpsParent.localEulerAngles = Vector3.up * 180;
				dir = -1;
			}
			_jumpTrans.position = enterTrans.position;

			// Projecting onto forward keeps the car's sideways offset, so the route shifts to
			// start in the car's own lane.
			Vector3 offset = Vector3.Project(enterTrans.position - transform.position, transform.forward);
			Vector3[] paths = new Vector3[_wpsParent.childCount];
			for (int i = 0; i < paths.Length; i++) {
				paths[i] = _wpsParent.GetChild(i).position + offset;
			}
			Vector3 normal = Vector3.up;
			// Casts 5 units down from 1 unit above each end, against layer 15 only, and snaps the
			// ends to the ground. The landing hit's normal sets the car's final up direction,
			// which stays up on a miss.
			if (Physics.Raycast(paths[0] + Vector3.up, -Vector3.up, out RaycastHit hit, 5, 1 << 15)) {
				paths[0] = hit.point;
			}
			if (Physics.Raycast(paths[paths.Length - 1] + Vector3.up, -Vector3.up, out hit, 5, 1 << 15)) {
				paths[paths.Length - 1] = hit.point;
				normal = hit.normal;
			}
			Vector3 forward = -_wpsParent.right;
			// Completes and discards any earlier jump before the new one starts.
			_jumpTrans.DOKill(true);
			if (_jumpTween != null) {
				_jumpTween.Kill(true);
				_jumpTween = null;
			}
			var curve = AppCore.ComplexData.GetCurve("JumpPlatformJumpCurve");
			_jumpTrans.LookAt(paths[0], Vector3.up);
			AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent", _jumpTrans);
			CarProxy cp = AppCore.Facade.GetProxy<CarProxy>(nameof(CarProxy));
			Sequence seq = DOTween.Sequence().SetTarget(_jumpTrans);
			seq.Append(_jumpTrans.DOPath(paths, 3, PathType.CatmullRom, PathMode.Full3D).SetEase(curve).SetLookAt(0.05f, null, Vector3.up));
			// At launch, the starting side shows the assets first loaded into effects[1]. At 1.8
			// s, the landing side shows those of effects[0].
			seq.InsertCallback(0, () => {
				if (dir < 0) {
					effects[0].SetActive(false);
					_effectAnims[0].runtimeAnimatorController = _effectAcs[1];
					_effectRds[0].material = _effectMats[1];
					effects[0].SetActive(true);
				} else {
					effects[1].SetActive(false);
					_effectAnims[1].runtimeAnimatorController = _effectAcs[1];
					_effectRds[1].material = _effectMats[1];
					effects[1].SetActive(true);
				}
				Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900016.ogg");
				Audio.Sound.Play(cp.GetCarSpeedUpSoundKey());
			}).InsertCallback(1.8f, () => {
				if (dir < 0) {
					effects[1].SetActive(false);
					_effectAnims[1].runtimeAnimatorController = _effectAcs[0];
					_effectRds[1].material = _effectMats[0];
					effects[1].SetActive(true);
				} else {
					effects[0].SetActive(false);
					_effectAnims[0].runtimeAnimatorController = _effectAcs[0];
					_effectRds[0].material = _effectMats[0];
					effects[0].SetActive(true);
				}
				Audio.Sound.Play(cp.carFallDownSoundKey);
				Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900017.ogg");
			}).InsertCallback(2.2f, () => {
				AppCore.Facade.SendNotification("movecarcmds_car_jump_on_plane");
			}).InsertCallback(2.8f, () => {
				Quaternion q = Quaternion.LookRotation(forward, normal);
				enterTrans.DORotateQuaternion(q, 0.2f).SetEase(Ease.Linear);
			}).InsertCallback(3, () => {
				if (this != null) {
					carEffect.SetActive(false);
					carEffect.transform.SetParent(transform);
					AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent");
					AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");
					AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
					AppCore.Facade.SendNotification("appcmd_cancel_shielding_all_operation");
					_isPlaying = false;
				}
			}).AppendInterval(2).AppendCallback(() => {
				for (int i = 0; i < effects.Length; i++) {
					effects[i].SetActive(false);
				}
			});
			_jumpTween = seq;
			// Levels the car against the carrier and attaches the trail effect to a nested child
			// of the car for the flight.
			enterTrans.DOLocalRotate(Vector3.zero, 0.3f).SetEase(Ease.Linear);
			carEffect.SetActive(false);
			carEffect.transform.SetParent(enterTrans.GetChild(0).GetChild(0).GetChild(0));
			carEffect.transform.Reset();
			carEffect.SetActive(true);
			Audio.Sound.Play(cp.carLiftUpSoundKey);
		}

		protected override void OnDispose() {
			base.OnDispose();
			if (null != transform) {
				// The sequence targets _jumpTrans, so killing its tweens also stops a jump in
				// progress.
				transform.DOKill();
				_jumpTrans.DOKill();
			}
		}
	}
}
