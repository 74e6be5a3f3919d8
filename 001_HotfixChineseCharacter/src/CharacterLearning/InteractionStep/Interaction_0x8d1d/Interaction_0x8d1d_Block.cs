/*
 * Runs a sea-object sorting interaction: the block loads its prefab and page texture, builds the
 * page widget, and gets the palm-tree transform and a ShellfishGameControl from it.
 * StartInteraction turns on the prop camera and runs StartTalk, which moves the camera and island,
 * plays a voice line, then starts the game. The game control calls back through finishAction into
 * OnFinish, which runs EndTalk to restore the camera and island and end the step. Each
 * BeiSeaObjItem is a draggable object that fades in and out through its material's "_BlendRange"
 * float; a shellfish drop goes to the UI, any other type disappears.
 */
using App.Main;
using Babybus.Evo.Gestures;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using ILRuntime.Redstone;
using Babybus.Evo.Product;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8d1d
{
	/// <summary>
	/// InitWidget must run before StartInteraction, since StartTalk and EndTalk use isLandTF, _iw
	/// and shellfishGameControl.
	/// </summary>
	public class Interaction_0x8d1d_Block : InteractionBaseBlock
	{
		public new const string NAME = "Interaction_0x8d1d_Block";

		public ShellfishGameControl shellfishGameControl;

		private Interaction_0x8d1d_Widget _iw;

		public Transform isLandTF;

		public Interaction_0x8d1d_Block(string mediatorName) : base(mediatorName)
		{
		}

		public Interaction_0x8d1d_Block(string mediatorName, BaseView view) : base(mediatorName, view)
		{
		}

		protected override void SetInteractionInfo()
		{
			_interactionPrefabPath = "z_0x8d1d.seg/prefab/interaction_0x8d1d.prefab";
			_bookPageTexturePath = "z_0x8d1d.seg/texture/bookpage.png";
		}

		protected override void InitWidget()
		{
			base.InitWidget();
			_interactionWidget = this.AddWidget<Interaction_0x8d1d_Widget>(_interactionTrans);
			_iw = _interactionWidget as Interaction_0x8d1d_Widget;
			// The island transform is looked up by child name under PageItems, so renaming that
			// child in the prefab leaves this null.
			isLandTF = _iw.PageItems.transform.Find("棕榈树");
			shellfishGameControl = this.AddWidget<ShellfishGameControl>(_iw.sheelGame.transform);
			shellfishGameControl.FindOutside(_iw.PageItems.transform);
		}

		protected override void InitPageItem()
		{
			base.InitPageItem();
			// Hands the per-item show/hide settings and the PageItems root to the step commands,
			// which lay out the page items.
			SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x8d1d().pageItemInfoDic, _interactionWidget.PageItems);
		}

		protected override void GetAudioReady()
		{
			_audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8d1d.z_0x8d1d_seg.audio);
			base.GetAudioReady();
		}

		protected override void InitInteraction()
		{
			base.InitInteraction();
			// Cleared after the base call so that whatever the base sets here is overridden for
			// this step.
			_isNeedInteractionCharacter = false;
		}

		protected override void StartInteraction()
		{
			base.StartInteraction();
			SendNotification("scenecameracmds_enable_prop_camera");
			ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
		}

		private IEnumerator StartTalk()
		{
			SendNotification("scenecameracmds_enable_up_ui_camera");
			AppCore.Facade.SendNotification("scenecameracmds_move_to_point", shellfishGameControl.CameraPosTF.transform);
			// Relative move: the island shifts 0.8 units back along local Z over 0.6 s, and
			// EndTalk moves it forward by 1 unit.
			isLandTF.DOLocalMoveZ(-0.8f, 0.6f, false).SetRelative(true).SetLink(isLandTF.gameObject);
			shellfishGameControl.ShowSeaIdle();
			shellfishGameControl.InitGame(_character);
			yield return Coro.Wait(0.3f);
			// The wait covers the voice clip plus 0.3 s; for a 2 s clip the game starts 2.3 s
			// later.
			yield return Coro.Wait(0.3f + Audio.Voice.Play("z_0x8d1d.seg/audio/voice/vxzbei001.ogg", false).Length);
			// finishAction is set before StartGame so the game control can call OnFinish when it
			// completes.
			shellfishGameControl.finishAction = OnFinish;
			shellfishGameControl.StartGame();
		}

		private void OnFinish()
		{
			ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
		}

		private IEnumerator EndTalk()
		{
			AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
			yield return Coro.Wait(0.3f);
			AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
			shellfishGameControl.StopSeaIdleEF();
			// Waits exactly as long as the closing voice clip before moving the camera back.
			yield return Coro.Wait(Audio.Voice.Play("z_0x8d1d.seg/audio/voice/vxzbei003.ogg", false).Length);
			AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _iw.cameraPosTF.transform);
			isLandTF.DOLocalMoveZ(1f, 0.5f, false).SetRelative(true).SetLink(isLandTF.gameObject);
			// The 0.5 s wait matches the island tween, and the extra 0.1 s runs before the UI
			// camera is switched off.
			yield return Coro.Wait(0.5f);
			yield return Coro.Wait(0.1f);
			SendNotification("scenecameracmds_disable_up_ui_camera");
			Finish();
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
		}

		protected override void CommonFinish()
		{
			base.CommonFinish();
			// Null-conditional because CommonFinish can run through ForceFinish before InitWidget
			// has created the game control.
			shellfishGameControl?.UnbindTVButton();
		}
	}
	/// <summary>
	/// Drag is disabled in Initialize and only enabled later by the game control, so InitSeaObj
	/// must run first to set _gameControl, _sandPosTF and _oriScale.
	/// </summary>
	public class BeiSeaObjItem : BaseWidgetWithSObject
	{
		public SeaObjType seaObjType;

		public float putDownTime = 0.3f;

		private DragEvent3D _dragGesture;

		private DragShakeTipHint_Widget _shakeTipHint;

		private Vector3 _oriScale;

		private Transform _sandPosTF;

		private Renderer _renderer;

		private Tween _putDownTween;

		private ShellfishGameControl _gameControl;

		protected BeiSeaObjItem(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
		}

		public void FindOutside(Transform outParent)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			_shakeTipHint = this.AddWidget<DragShakeTipHint_Widget>(gameObject.transform);
			_renderer = transform.GetChild(0).GetComponent<Renderer>();
			Camera sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
			_dragGesture = this.AddWidget<DragEvent3DWidget>(transform).SetDrag(sceneCamera, OnDown, OnDrag, OnUp);
			IsCanDrag(false);
		}

		/// <summary>
		/// Showing resets the blend to 0 and then tweens it to 1. The callback is attached only on
		/// the hide path, where the blend goes from 1 to 0.
		/// </summary>
		public void IsShowSeaObj(bool isShow, float time = 0.8f, TweenCallback callback = null)
		{
			if (isShow)
			{
				_renderer.material.SetFloat("_BlendRange", 0f);
				DOVirtual.Float(0f, 1f, time, delegate(float x)
				{
					_renderer.material.SetFloat("_BlendRange", x);
				}).SetLink(gameObject);
			}
			else
			{
				DOVirtual.Float(1f, 0f, time, delegate(float x)
				{
					_renderer.material.SetFloat("_BlendRange", x);
				}).OnComplete(callback).SetLink(gameObject);
			}
		}

		public void InitSeaObj(Transform sandPosTF, ShellfishGameControl gameControl)
		{
			_gameControl = gameControl;
			_sandPosTF = sandPosTF;
			transform.localPosition = Vector3.zero;
			if (seaObjType != SeaObjType.Crab)
			{
				// The int overload of Random.Range gives a Y angle from 0 to 89; crabs always face
				// 180 degrees.
				transform.localEulerAngles = new Vector3(0f, Random.Range(0, 90), 0f);
			}
			else
			{
				transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			}
			if (seaObjType != SeaObjType.Shellfish)
			{
				// Only non-shellfish objects get a hint callback, which asks the game control to
				// hide the other sea objects.
				_shakeTipHint.SetHintCallback(null, delegate
				{
					gameControl.HideOtherSeaObj(this);
				});
			}
			// The scale is captured here, so OnDown's 1.7x enlargement is based on the scale at
			// init time.
			_oriScale = transform.localScale;
			IsShowSeaObj(true);
		}

		public void HideMethod()
		{
			IsCanDrag(false);
			IsShowSeaObj(false, 1f, delegate
			{
				// The object goes back under the original parent only after the 1 s fade-out
				// finishes.
				transform.SetParent(_gameControl.OriSeaObjParent.transform);
			});
		}

		public void IsCanDrag(bool isEnable)
		{
			_dragGesture.enabled = isEnable;
		}

		private void OnDown(DragEvent3D eventData)
		{
			_gameControl.HideTip();
			// Kills running tweens on the transform first so the grab rotation and scale are not
			// fought by an earlier tween.
			transform.DOKill(false);
			transform.SetParent(_sandPosTF);
			transform.DOLocalRotate(Vector3.zero, 0.2f, RotateMode.Fast).SetLink(gameObject);
			// For example, an original scale of 1 grows to 1.7 over 0.2 s while the object is
			// held.
			transform.DOScale(_oriScale * 1.7f, 0.2f).SetLink(gameObject);
			// Layer 12 is set recursively while dragging; OnUp sets layer 0 again after the
			// shellfish lands.
			gameObject.SetLayer(12, true);
			_gameControl.CloseOtherDrag(gameObject);
		}

		private void OnDrag(DragEvent3D eventData)
		{
		}

		private void OnUp(DragEvent3D eventData)
		{
			// Every drag is disabled on release, whatever the type, so no second object can be
			// grabbed while this one resolves.
			_gameControl.IsAllCanDrag(false);
			transform.DOKill(false);
			if (seaObjType == SeaObjType.Shellfish)
			{
				transform.DOLocalRotate(Vector3.zero, 0.3f, RotateMode.Fast).SetLink(gameObject);
				// The shellfish first rises to 0.6 units above the sand point; landing effects and
				// the put-down run only after that 0.3 s tween.
				transform.DOLocalMove(Vector3.zero + Vector3.up * 0.6f, 0.3f, false).SetLink(gameObject).OnComplete(delegate
				{
					gameObject.SetLayer(0, true);
					_gameControl.IsShowPutDownEF(true);
					Audio.Sound.Play("z_0x8d1d.seg/audio/sound/sfxcgxzbei16801.ogg", false);
					SetPutDownMethod(transform, delegate
					{
						_gameControl.GetBeiToUI(this);
					});
				});
			}
			else
			{
				_gameControl.SetDefaultButtonTV();
				_gameControl.GetOtherDisappear(this);
			}
		}

		/// <summary>
		/// Builds the sequence once and reuses it because auto-kill is off; the callback captured
		/// on the first call is kept for every replay. It moves to zero with InQuad and scales to
		/// one with OutBack over putDownTime, then waits 0.05 s, so 0.35 s in total at the default.
		/// </summary>
		private void SetPutDownMethod(Transform putDownTrans, TweenCallback callback = null)
		{
			putDownTrans.localEulerAngles = Vector3.zero;
			putDownTrans.localPosition = Vector3.zero;
			if (_putDownTween == null)
			{
				Sequence val = DOTween.Sequence().SetLink(gameObject);
				val.Append(putDownTrans.DOLocalMove(Vector3.zero, putDownTime, false).SetEase(Ease.InQuad).SetLink(gameObject))
					.Join(putDownTrans.DOScale(Vector3.one, putDownTime).SetEase(Ease.OutBack).SetLink(gameObject))
					.SetAutoKill(false)
					.AppendInterval(0.05f)
					.AppendCallback(delegate
					{
						callback?.Invoke();
					});
				_putDownTween = val;
			}
			_putDownTween.Pause();
			// Pausing and jumping to time 0 with play set restarts the stored sequence from the
			// start.
			_putDownTween.Goto(0f, true);
		}

		public void HintOnce()
		{
			_shakeTipHint.HintOnce();
		}

		public void StopHint()
		{
			_shakeTipHint.ResetHint();
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			if (_putDownTween != null && _putDownTween.IsActive())
			{
				// The sequence is never auto-killed, so it is killed here on dispose.
				_putDownTween.Kill(false);
			}
		}
	}
	public class Interaction_0x8d1d_Widget : InteractionBaseWidget
	{
		public new const string AB = null;

		public GameObject cameraPosTF;

		public GameObject sheelGame;

		protected Interaction_0x8d1d_Widget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			// Looked up by object name; EndTalk moves the scene camera back to this point.
			cameraPosTF = BaseView.FindObject("CameraPoint", transform);
			sheelGame = BaseView.FindObject("贝_小游戏", transform);
		}
	}
}
