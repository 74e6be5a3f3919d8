/*
 * A pooled sun that is launched from a point, drifts every frame while shot, and can be pressed
 * and released once before it fades out and returns to the pool. Shoot scales and fades it in. If
 * isInteractable was set beforehand, the end of that fade turns on its collider and drag input.
 * Update then moves the sun until it falls to deadY. Init must run after each pooling, because
 * ResetItem cancels the per-frame update that Init registers.
 */
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e5
{
	public class LittleSunItemWidget : ItemInPoolBaseWidget
	{
		public Transform SunTrans { get; private set; }

		public Renderer SunRenderer { get; private set; }

		public TextMeshPro CharacterTmp { get; private set; }

		public Vector3 gravity;

		public float deadY = 0.15f;

		public float speed = 3.5f;

		public bool isInteractable;

		public bool isShot;

		public bool isTouchable;

		public bool isShootShowCollider;

		public float showDutation = 0.3f;

		public float fadeOffDuration = 0.8f;

		private bool _isStartFade;

		private Vector3 _velocity;

		private Material _mat;

		private Vector3 _oriPos;

		private Action<LittleSunItemWidget> _downCallback;

		private Action<LittleSunItemWidget> _upCallback;

		private Collider _collider;

		private ISObject _refObj;

		private ITimeHandler _update;

		private GameObject _moveEffect;

		private TextMeshPro _text;

		private DragEvent3D _dragEvent;

		private bool _isDowning;

		private bool _isSetEffect;

		protected LittleSunItemWidget(Transform transform)
			: base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			SunTrans = transform;
			SunRenderer = BaseView.FindObject("新汉字-新字教学-第2课道具-小太阳", transform).GetComponent<Renderer>();
			CharacterTmp = SunRenderer.transform.GetChild(0).GetComponent<TextMeshPro>();
		}

		/// <summary>
		/// Caches the material instance and the start position that ResetItem restores, and sets up
		/// dragging on a plane through the sun, perpendicular to its forward axis. The collider
		/// stays off until Shoot's fade-in ends.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			_mat = SunRenderer.material;
			_oriPos = SunTrans.position;
			_collider = SunRenderer.GetComponent<Collider>();
			_collider.enabled = false;
			_refObj = new SObjectInternal();
			DragEvent3DWidget dragEvent3DWidget = AddWidget<DragEvent3DWidget>(transform);
			dragEvent3DWidget.SetDrag(AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera, OnDown, null, OnUp);
			_dragEvent = dragEvent3DWidget.dragEvent;
			_dragEvent.SetPlane(new Plane(-transform.forward, transform.position));
			_dragEvent.SetUpdatePositionState(state: true);
			_dragEvent.SetOffset(-transform.forward * 1f);
			_moveEffect = BaseView.FindObject("拖尾特效", transform);
			_text = transform.GetChild(0).GetChild(0).GetComponent<TextMeshPro>();
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			((IDisposable)_refObj)?.Dispose();
		}

		public void Init(Action<LittleSunItemWidget> downCallback, Action<LittleSunItemWidget> upCallback, string characer)
		{
			_downCallback = downCallback;
			_upCallback = upCallback;
			// ResetItem cancels and clears _update, so each Init after a reset registers a fresh
			// handler, and repeated Init calls do not stack handlers.
			if (_update == null)
			{
				_update = ChineseCharacterUtility.AddUpdate(_refObj, Update);
			}
			_text.text = characer;
			// The effect setup runs once per instance; later Init calls only hide the trail.
			if (!_isSetEffect)
			{
				_moveEffect.GetComponent<EffectHolder>().Show();
				_isSetEffect = true;
				ChineseCharacterUtility.ChangeLayerAll(_moveEffect.transform, 12);
			}
			_moveEffect.SetActive(value: false);
		}

		public override void ResetItem()
		{
			base.ResetItem();
			SunTrans.position = _oriPos;
			SunTrans.localScale = Vector3.one;
			_mat.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
			if (CharacterTmp != null)
			{
				CharacterTmp.DOKill(complete: true);
			}
			_isStartFade = false;
			isShot = false;
			isTouchable = false;
			_dragEvent.enabled = false;
			_collider.enabled = false;
			isInteractable = false;
			_isDowning = false;
			ChineseCharacterUtility.CancelInvoke(_update);
			_update = null;
			_moveEffect.SetActive(value: false);
		}

		public void Shoot(Vector3 pos, Vector3 v, bool showEffect = false)
		{
			SunTrans.position = pos;
			_velocity = v;
			SunTrans.DOScale(0f, showDutation).From().SetEase(Ease.Linear)
				.SetLink(SunTrans.gameObject);
			if (CharacterTmp != null)
			{
				CharacterTmp.DOKill(complete: true);
				Color color = CharacterTmp.color;
				color.a = 0f;
				CharacterTmp.color = color;
				CharacterTmp.DOFade(1f, showDutation).SetEase(Ease.Linear).SetLink(CharacterTmp.gameObject);
			}
			// Input is enabled only in this completion, so a sun cannot be tapped during its
			// fade-in; setting isShot here is also what starts Update's movement.
			_mat.DOFade(0f, showDutation).From().SetEase(Ease.Linear)
				.OnComplete(delegate
				{
					if (isInteractable)
					{
						_collider.enabled = true;
						isTouchable = true;
						_dragEvent.enabled = true;
					}
					if (isShootShowCollider)
					{
						_collider.enabled = true;
					}
					isShot = true;
				})
				.SetLink(gameObject)
				.SetLink(SunRenderer.gameObject);
		}

		private void Update(float dt)
		{
			if (isShot && !_isDowning)
			{
				// Each frame moves the sun by (velocity + gravity) times the frame time, so it
				// travels in a straight line at a constant rate. With velocity (0, -1.2, 0) and
				// zero gravity it falls 1.2 units per second.
				SunTrans.DOBlendableMoveBy((_velocity + gravity) * Time.deltaTime, Time.deltaTime).SetLink(SunTrans.gameObject);
				if (SunTrans.position.y <= deadY)
				{
					// FadeOff's own flag stops later frames below deadY from restarting the fade.
					FadeOff();
				}
			}
		}

		public void OnDown(DragEvent3D dragEvent3D)
		{
			if (isTouchable)
			{
				isShot = false;
				_isDowning = true;
				_downCallback(this);
			}
		}

		public void OnUp(DragEvent3D dragEvent3D)
		{
			_isDowning = false;
			if (isTouchable)
			{
				isTouchable = false;
				_dragEvent.enabled = false;
				_collider.enabled = false;
				isShot = false;
				// Completing the tweens on the sun snaps any pending movement step to its end
				// before the release callback reads the position.
				SunTrans.DOKill(complete: true);
				_upCallback?.Invoke(this);
				AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
			}
		}

		public float MoveToTarget(Transform target)
		{
			_moveEffect.SetActive(value: true);
			Vector3[] path = new Vector3[3];
			path[0] = SunTrans.position;
			path[2] = target.position;
			path[1] = (path[2] - path[0]) * 0.5f + Vector3.up + path[0];
			// The path length is the sum of the two straight segments. From (0,0,0) to (1,0,0) via
			// (0.5,1,0) that is about 2.24, giving 0.64 s at speed 3.5; longer flights are capped
			// at 0.8 s.
			float duration = (Vector3.Distance(path[0], path[1]) + Vector3.Distance(path[1], path[2])) / speed;
			if (duration > 0.8f)
			{
				duration = 0.8f;
			}
			SunTrans.DOPath(path, duration, PathType.CatmullRom).SetEase(Ease.Linear).OnComplete(delegate
			{
				// Turns off the first two children of the trail effect's first child when the arc
				// ends, while the trail object itself stays active.
				Transform child = _moveEffect.transform.GetChild(0);
				child.GetChild(0).gameObject.SetActive(value: false);
				child.GetChild(1).gameObject.SetActive(value: false);
			})
				.SetLink(SunTrans.gameObject);
			return duration;
		}

		public void FadeOff()
		{
			isInteractable = false;
			if (!_isStartFade)
			{
				// Killing the material's tweens cancels any Shoot fade-in still running, so its
				// completion never enables input. The fade then runs once until ResetItem clears
				// _isStartFade.
				_mat.DOKill();
				isTouchable = false;
				_collider.enabled = false;
				_dragEvent.enabled = false;
				if (CharacterTmp != null)
				{
					CharacterTmp.DOKill();
					CharacterTmp.DOFade(0f, fadeOffDuration).SetLink(CharacterTmp.gameObject);
				}
				_mat.DOFade(0f, fadeOffDuration).OnComplete(delegate
				{
					isShot = false;
					Recycle();
				})
					.SetLink(SunRenderer.gameObject);
				_isStartFade = true;
			}
		}
	}
}
