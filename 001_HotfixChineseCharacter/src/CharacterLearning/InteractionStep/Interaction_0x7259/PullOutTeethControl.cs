/*
 * Runs the tooth-pulling minigame. StartInteraction plays an intro sequence and then enables the
 * tongs. A raycast hit on a tooth starts a pull, and a finished pull readies the bin. The tooth is
 * dropped either by hitting the bin or, after a touch-and-release pull, automatically. When the
 * count of pulled teeth reaches the number of teeth, the teeth are reset, the tools leave, and the
 * finish callback runs. The expected call order is FindOutside, Initial, Init, then
 * StartInteraction. Flags shared between callbacks and coroutines track the current tooth, the
 * wait for the bin and the guide hints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7259
{

	public class PullOutTeethControl : BaseWidgetWithSObject
	{
		private FluoroscopyControlWidget _fluoroscopy;
		public Bin bin;
		public TongsControl tongs;
		private ToothItem[] _toothList;
		private Transform _toothNoOperationTrans;
		public ToothItem targetHintTrans;
		public string character;
		private LittleBoyControl _boy;
		private ToothItem _currentPullTooth;
		private CoroutineID _currentCor;
		private Action _finishCallback;
		/// <summary>
		/// Counts teeth pulled out; it rises in OnPullOutATooth, not when a tooth lands in the bin.
		/// </summary>
		private int _pullCount;
		/// <summary>
		/// True from the moment the bin is ready until the current tooth is dropped; while true,
		/// OnUp re-arms the bin hint.
		/// </summary>
		private bool _isWaitToDropTooth;
		/// <summary>
		/// Guide mode is on until the first clamp clears it. Its value at Init decides whether the
		/// clamp callbacks are registered at all.
		/// </summary>
		public bool isNeedGuide = true;
		private Camera _cam;
		/// <summary>
		/// Becomes true once the 5-second bin hint has fired, so later releases show the guide at
		/// once instead of waiting again.
		/// </summary>
		private bool _isGuideToBinOnce;
		private CoroutineID _hintToBinCor;
		/// <summary>
		/// Set by a touch-and-release pull; GetDropBinReady uses it to drop the tooth without a
		/// second drag to the bin.
		/// </summary>
		private bool _isNeedAutoDumpTooth;

		public GameObject HelpCameras { get; private set; }
		public Transform NearCameraPoint { get; private set; }

		protected PullOutTeethControl(Transform transform) : base(transform) { }

		protected override void InitFinder()
		{
			base.InitFinder();
		}

		/// <summary>
		/// Must run before StartInteraction, since ShowAllStuff uses NearCameraPoint and
		/// HelpCameras.
		/// </summary>
		public void FindOutside(Transform outParent)
		{
			HelpCameras = BaseView.FindObject("近景镜头/辅助相机", outParent);
			NearCameraPoint = BaseView.FindObject("近景镜头", outParent).transform;

		}

		public void Initial(FluoroscopyControlWidget fluoroscopyControlWidget, ToothItem[] toothItems,
										 Transform toothNoOperationTrans, Transform iw, string character)
		{
			_fluoroscopy = fluoroscopyControlWidget;
			// The bin and tongs are fixed children at indices 2 and 1 of this transform.
			bin = AddWidget<Bin>(transform.GetChild(2));
			tongs = AddWidget<TongsControl>(transform.GetChild(1));
			tongs.FindOutside(iw);
			_toothList = toothItems;
			_toothNoOperationTrans = toothNoOperationTrans;
			// Start is deferred to the GameObject's start event, so every tooth enters the 蛀牙
			// state before the first frame.
			gameObject.HandleStartEvent(Start);

			bin.SetCharacter(character);
		}

		private void Start()
		{
			for (int i = 0; i < _toothList.Length; i++)
			{
				_toothList[i].InitTooth();
				_toothList[i].SetToothState(ToothState.蛀牙);
			}

			_fluoroscopy.GetReady();
			tongs.Out(true);
		}

		public void Init(Camera cam, LittleBoyControl boy, string cha, Action finishCallback)
		{
			_cam = cam;
			_boy = boy;
			_finishCallback = finishCallback;

			tongs.hintTrans = tongs.transform;
			tongs.rayPoint = tongs.RayPoint.transform;
			// The tongs raycast for "牙齿碰撞" colliders and report hits to OnHitTarget. They stay
			// non-interactive until ShowAllStuff finishes.
			tongs.InitTool(cam, "牙齿碰撞", true, OnHitTarget);
			tongs.AddCallbacks(null, null, null);
			tongs.SetInteractable(false);

			if (isNeedGuide)
			{
				// The tooth at index 2 is the one the drag guide points to. ShowAllStuff and OnUp
				// read this field, so it needs isNeedGuide to be true here.
				targetHintTrans = _toothList[2];
				tongs.SetClampCallback(OnDown, OnClamp, OnUp, OnTouchAndUp);
			}
		}



		/// <summary>
		/// Handles a quick touch-and-release pull. When the tooth came out, it goes straight to the
		/// bin via DropInBin(true). Otherwise the tongs stay clamped and continue the pull through
		/// OnPullEnough. Setting _isNeedAutoDumpTooth first makes a later GetDropBinReady drop
		/// automatically.
		/// </summary>
		private void OnTouchAndUp(bool isPullOut)
		{
			if (_currentPullTooth.isDone)
				return;

			_isNeedAutoDumpTooth = true;

			if (isPullOut)
			{
				_isWaitToDropTooth = false;
				bin.StopHint();
				bin.HideHintEffect();
				tongs.SettHit(false);
				tongs.SetClamped();
				Log.Info("play9 " + _currentPullTooth.gameObject.name);
				_currentPullTooth.isDone = true;
				_currentCor = ChineseCharacterUtility.StartCor(RefSObject, DropInBin(true));
			}
			else
			{
				Log.Info("lalalal");
				tongs.SetClamped();
				tongs.UpdatePosition();
				tongs.OnPullEnough();
			}
		}

		public void StartInteraction()
		{
			_currentPullTooth = null;
			_currentCor = ChineseCharacterUtility.StartCor(RefSObject, ShowAllStuff());
		}

		private void OnDown()
		{
			AppCore.Facade.SendNotification("guidecmds_hide_guide");
			if (isNeedGuide)
			{
				targetHintTrans.Hint();
			}
			else if (_hintToBinCor != null)
			{
				// The handle is not cleared after removal, so later null checks still see the old
				// ID.
				ChineseCharacterUtility.RemoveCor(_hintToBinCor);
			}
		}

		private void OnClamp()
		{
			if (isNeedGuide)
			{
				isNeedGuide = false;
				targetHintTrans.StopHint();
			}
		}

		private void OnUp()
		{
			AppCore.Facade.SendNotification("guidecmds_hide_guide");
			if (isNeedGuide)
			{
				targetHintTrans.StopHint();
				// The drag guide is shown again only while no tooth has been pulled and none is in
				// progress.
				if (_pullCount == 0 && _currentPullTooth == null)
				{
					// Converts a world point to the UI camera's world space by going through
					// screen coordinates of the scene camera. The guide end is raised 0.2 units
					// above the tooth.
					Vector3 pTrans = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(tongs.DragTrans.position));
					Vector3 pEnd = AppCore.UI.uiCamera.ScreenToWorldPoint(
						_cam.WorldToScreenPoint(targetHintTrans.Tooth.position + new Vector3(0, 0.2f, 0))
						);
					AppCore.Facade.SendNotification("guidecmds_show_drag_guide", pTrans, pEnd, true);
				}
			}
			if (_hintToBinCor != null)
			{
				ChineseCharacterUtility.RemoveCor(_hintToBinCor);
			}
			if (_isWaitToDropTooth)
			{
				if (_isGuideToBinOnce)
				{
					ShowGuideToBin();
				}
				else
				{
					if (_hintToBinCor != null)
					{
						ChineseCharacterUtility.RemoveCor(_hintToBinCor);
					}
					_hintToBinCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToHintToBin());
				}
			}
		}

		/// <summary>
		/// Intro sequence timed by waits: camera move (0.7 s), mouth opens (0.6 s), fluoroscopy
		/// shows, the boy freezes, then after 1 s the teeth and cheek change and the tongs enter.
		/// Teeth are moved to layer 13 and their materials re-initialized before the tongs are
		/// enabled and the first drag guide appears.
		/// </summary>
		private IEnumerator ShowAllStuff()
		{
			AppCore.Facade.SendNotification("scenecameracmds_move_to_point", NearCameraPoint, 0.7f);
			yield return Coro.Wait(0.7f);

			_boy.PlayToothOpenMouth();
			yield return Coro.Wait(0.6f);

			_fluoroscopy.StartShow();
			Audio.Sound.Play("z_0x7259.seg/audio/sound/sfxcgxzkou00204.ogg");
			yield return Coro.Wait(_fluoroscopy.inOutDuration);

			_boy.StopAnim();
			yield return Coro.Wait(1f);
			_boy.SetTeeth(false);
			_boy.SetNormalCheek();
			tongs.In(false);
			yield return Coro.Wait(tongs.inOutDuration);
			HelpCameras.transform.GetChild(0).GetComponent<Camera>().depth = 1f;
			HelpCameras.SetActive(true);


			for (int i = 0; i < _toothList.Length; i++)
			{
				ChineseCharacterUtility.ChangeLayer(_toothList[i].transform, 13);
			}
			ChineseCharacterUtility.ChangeLayer(_toothNoOperationTrans.GetChild(1), 13);

			for (int i = 0; i < _toothList.Length; i++)
			{
				_toothList[i].ReinitMaterial();
			}

			tongs.SetInteractable(true);
			tongs.HintOnce();
			Vector3 pTrans = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(tongs.DragTrans.position));
			Vector3 pEnd = AppCore.UI.uiCamera.ScreenToWorldPoint(
				_cam.WorldToScreenPoint(targetHintTrans.Tooth.position + new Vector3(0, 0.2f, 0))
				);
			AppCore.Facade.SendNotification("guidecmds_show_drag_guide", pTrans, pEnd, true);
		}

		private void OnHitTarget(Collider hitColl)
		{
			if (_currentPullTooth == null)
			{
				string hittedName = hitColl.transform.parent.name;
				// The collider's parent name must end in one digit that indexes _toothList. For
				// example, a parent named "x3" selects _toothList[3]; a non-digit ending makes
				// int.Parse throw.
				_currentPullTooth = _toothList[int.Parse(hittedName.Substring(hittedName.Length - 1, 1))];
				if (_currentPullTooth == null)
					return;
				_currentPullTooth.SetCollState(false);
				tongs.SettHit(false);
				// Turns off the tooth collider and tongs hits so no second tooth is picked during
				// this pull.
				tongs.TouchTooth(_currentPullTooth, OnPullOutATooth);
			}
			else
			{
				if (_currentPullTooth.isDone)
					return;

				// A hit while waiting means the tongs, now aimed at "垃圾", touched the bin, so the
				// tooth is dropped without moving to a place first.
				if (_isWaitToDropTooth)
				{
					_isWaitToDropTooth = false;
					bin.StopHint();
					bin.HideHintEffect();
					tongs.SettHit(false);
					Log.Info("play1 " + _currentPullTooth.gameObject.name);
					_currentPullTooth.isDone = true;
					_currentCor = ChineseCharacterUtility.StartCor(RefSObject, DropInBin(false));
				}
			}
		}

		private void OnPullOutATooth()
		{
			if (_currentPullTooth == null)
				return;
			if (_currentPullTooth.isDone)
				return;

			_pullCount++;
			if (AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(character))
			{
				AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
			}
			else
			{
				Audio.Voice.Play("z_0x7259.seg/audio/voice/vxzya004.ogg", false);
			}

			_currentPullTooth.ShowOutEffect();
			// Switches the raycast target from teeth to the bin.
			tongs.ResetTargetName("垃圾");
			tongs.SettHit(true);
			_currentCor = ChineseCharacterUtility.StartCor(RefSObject, GetDropBinReady());
		}

		private IEnumerator GetDropBinReady()
		{
			// The bin slides in only for the first pulled tooth; later pulls reuse it.
			if (_pullCount == 1)
			{
				bin.In();
				yield return Coro.Wait(0.3f);
			}

			_isWaitToDropTooth = true;
			bin.StartHint();
			bin.ShowHintEffect();
			_isGuideToBinOnce = false;

			if (_hintToBinCor != null)
			{
				ChineseCharacterUtility.RemoveCor(_hintToBinCor);
			}

			AppCore.Facade.SendNotification("guidecmds_hide_guide");

			// After a touch-and-release pull, the tooth is dropped at once. Otherwise the 5-second
			// hint timer starts only when the tongs are not held; OnUp starts it on release.
			if (_isNeedAutoDumpTooth)
			{
				if (!_currentPullTooth.isDone)
				{
					_isNeedAutoDumpTooth = false;
					_isWaitToDropTooth = false;
					bin.StopHint();
					bin.HideHintEffect();
					tongs.SettHit(false);
					Log.Info("play " + _currentPullTooth.gameObject.name);
					_currentPullTooth.isDone = true;
					_currentCor = ChineseCharacterUtility.StartCor(RefSObject, DropInBin(true));
				}
			}
			else
			{
				if (!tongs.isDowning)
				{
					_hintToBinCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToHintToBin());
				}
			}
		}

		/// <summary>
		/// After 5 seconds of no drop, the bin guide appears and stays armed for later releases.
		/// </summary>
		private IEnumerator WaitToHintToBin()
		{
			yield return Coro.Wait(5f);
			_isGuideToBinOnce = true;
			ShowGuideToBin();
		}

		private void ShowGuideToBin()
		{
			Vector3 pTrans = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(tongs.DragTrans.position));
			Vector3 pEnd = AppCore.UI.uiCamera.ScreenToWorldPoint(
				_cam.WorldToScreenPoint(bin.LimitPoint.position + new Vector3(0, 0.2f, 0))
				);
			AppCore.Facade.SendNotification("guidecmds_show_drag_guide", pTrans, pEnd, true);
		}

		/// <summary>
		/// With isNeedGotoPlace the tooth is reparented under this widget before the tongs let go,
		/// and the same flag goes to bin.PutInBin. The coroutine waits for the duration PutInBin
		/// returns, plays the voice, and clears _currentPullTooth so the next hit can pick a tooth.
		/// </summary>
		private IEnumerator DropInBin(bool isNeedGotoPlace)
		{
			Log.Info("DropInBin");
			AppCore.Facade.SendNotification("guidecmds_hide_guide");
			if (_hintToBinCor != null)
			{
				ChineseCharacterUtility.RemoveCor(_hintToBinCor);
			}
			if (isNeedGotoPlace)
			{
				_currentPullTooth.transform.SetParent(transform);
			}

			tongs.Drop();

			yield return Coro.Wait(0.1f);

			ChineseCharacterUtility.ChangeLayer(_currentPullTooth.transform, 13);

			bin.StopHint();
			bin.HideHintEffect();
			Log.Info("PutInBin");
			yield return Coro.Wait(bin.PutInBin(_currentPullTooth.Tooth, isNeedGotoPlace));

			if (AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(character))
			{
				AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
			}
			else
			{
				Audio.Voice.Play("z_0x7259.seg/audio/voice/vxzya004.ogg", false);
			}
			yield return Coro.Wait(0.3f);

			_currentPullTooth = null;
			// With four teeth, the fourth drop ends the game; earlier drops re-enable hits and aim
			// the tongs back at "牙齿".
			if (_pullCount >= _toothList.Length)
			{
				ChineseCharacterUtility.ChangeLayer(tongs.transform, 14);
				yield return Coro.Wait(0.3f);
				PullAllTeeth();
			}
			else
			{
				tongs.SettHit(true);
				tongs.ResetTargetName("牙齿");
			}
		}

		/// <summary>
		/// Every tooth is hidden, reset and set to 正常 before the tools leave.
		/// </summary>
		private void PullAllTeeth()
		{
			for (int i = 0; i < _toothList.Length; i++)
			{
				_toothList[i].HideRenderer();
				_toothList[i].ResetTooth();
				_toothList[i].SetToothState(ToothState.正常);
			}

			_currentCor = ChineseCharacterUtility.StartCor(RefSObject, HideAllStuff());
		}


		private IEnumerator HideAllStuff()
		{
			bin.Out();
			tongs.Out(false);

			for (int i = 0; i < _toothList.Length; i++)
			{
				ChineseCharacterUtility.ChangeLayer(_toothList[i].transform, 12);
			}

			yield return Coro.Wait(tongs.inOutDuration);
			tongs.Hide();
			// Keeps the exit at least 0.9 s long: an inOutDuration of 0.5 adds 0.4, while 1.2 adds
			// nothing.
			if (tongs.inOutDuration < 0.9f)
			{
				yield return Coro.Wait(0.9f - tongs.inOutDuration);
			}
			FinishPullOutTeeth();
		}

		private void FinishPullOutTeeth()
		{
			_finishCallback?.Invoke();
		}

		protected override void OnDispose()
		{
			base.OnDispose();

			// Stops every coroutine started with RefSObject, including pending hint and drop
			// sequences.
			ChineseCharacterUtility.RemoveAllCor(RefSObject);
		}
	}
}
