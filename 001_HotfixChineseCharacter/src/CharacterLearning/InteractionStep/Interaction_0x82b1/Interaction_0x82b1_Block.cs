/*
 * Runs a flower interaction step. InitWidget builds four flower widgets and three controls on the
 * FlowerGame object. StartInteraction plays an intro coroutine, then hands play to FlowerManager.
 * Named notices from other parts of the game drive the step through HandleNotices. Flowers are cut
 * one at a time in array order, tracked by _cutFlowerIndex. Once the last flower is done, the
 * block sends interaction_0x82b1cmds_change_to_next_flower to the arrow window mediator. That
 * mediator later sends go_to_next_step with SelectVase back here. Finish and ForceFinish stop
 * whichever coroutine _curCor holds before handing over to the base class.
 */
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x82b1;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public class Interaction_0x82b1_Block : InteractionBaseBlock
	{
		public const string NAME = "Interaction_0x82b1_Block";

        /// <summary>
        /// Set by the go_to_next_step notice; ShowCommonBar only acts when it is SelectVase.
        /// </summary>
        StepType _currentStep;

		private FlowerItem[] _flowers;
		private FlowerManager _flowerManager;
		private SelectVaseControl _selectVaseControl;
		private PutFlowerInVaseControl _putFlowerInVaseControl;

        /// <summary>
        /// Holds whichever coroutine started last, the intro or the ending, so Finish and
        /// ForceFinish can stop it.
        /// </summary>
        CoroutineID _curCor;

		/// <summary>
		/// Index of the flower being cut, starting at 0; only ChangetoNextFlower advances it, and
		/// the flowers after it are the ones MoveOtherFlower shifts.
		/// </summary>
		private int _cutFlowerIndex;

		public Interaction_0x82b1_Block(string mediatorName) : base(mediatorName)
		{
		}

		public Interaction_0x82b1_Block(string mediatorName, BaseView view) : base(mediatorName, view)
		{
		}

		/// <summary>
		/// Extends the base list; a notice reaches HandleNotices only if it is added here.
		/// </summary>
		public override List<string> ListenNotices()
		{
			base.ListenNotices();
			_listenNotices.Add("interaction_0x82b1cmds_go_to_next_step");
			_listenNotices.Add("interaction_0x82b1cmds_cut_one_flower");
			_listenNotices.Add("interaction_0x82b1cmds_play_cut_tip_sound");
			_listenNotices.Add("interaction_0x82b1cmds_stop_parrtern_hint");
			_listenNotices.Add("interaction_0x82b1cmds_drop_pattern");
			_listenNotices.Add("interaction_0x82b1cmds_remove_flower");
			_listenNotices.Add("interaction_0x82b1cmds_put_event");
			_listenNotices.Add("interaction_0x82b1cmds_vase_scale");
			_listenNotices.Add("interaction_0x82b1cmds_move_other_flower");
			_listenNotices.Add("interaction_0x82b1cmds_change_to_next");
			_listenNotices.Add("interaction_0x82b1cmds_dragable_others");
			_listenNotices.Add("interaction_0x82b1cmds_finish_game");
			_listenNotices.Add("interactionstepcmds_finish_init_common_bar");
			return _listenNotices;
		}

		/// <summary>
		/// Arguments are read by position and cast, so senders must pass the exact types expected,
		/// e.g. vase_scale needs a float then a bool; any other type makes the cast throw.
		/// </summary>
		public override void HandleNotices(string name, object[] args)
		{
			base.HandleNotices(name, args);
			switch (name)
			{
			case "interaction_0x82b1cmds_go_to_next_step":
				// The new step and the character are passed to FlowerManager, which owns the
				// per-step logic.
				_currentStep = (StepType)args[0];
				_flowerManager.EnterNextState(_currentStep, _character);
				break;
			case "interaction_0x82b1cmds_cut_one_flower":
				CutOneFlower();
				break;
			case "interaction_0x82b1cmds_play_cut_tip_sound":
				PlayCutTipSound();
				break;
			case "interaction_0x82b1cmds_stop_parrtern_hint":
				_selectVaseControl.StopHint();
				break;
			case "interaction_0x82b1cmds_drop_pattern":
				_selectVaseControl.OnDropMed((int)args[0]);
				break;
			case "interaction_0x82b1cmds_remove_flower":
				_putFlowerInVaseControl.RemoveFlower((PickFlowerItem)args[0]);
				break;
			case "interaction_0x82b1cmds_put_event":
				_putFlowerInVaseControl.PutEvent();
				break;
			case "interaction_0x82b1cmds_vase_scale":
				_putFlowerInVaseControl.FlowerScale((float)args[0], (bool)args[1]);
				break;
			case "interaction_0x82b1cmds_move_other_flower":
				MoveOtherFlower((bool)args[0], (float)args[1]);
				break;
			case "interaction_0x82b1cmds_change_to_next":
				ChangetoNextFlower();
				break;
			case "interaction_0x82b1cmds_dragable_others":
				_putFlowerInVaseControl.SetDragable((bool)args[0]);
				break;
			case "interaction_0x82b1cmds_finish_game":
				OnFinish();
				break;
			// The common bar finishing its setup opens vase selection, but only while the current
			// step is SelectVase.
			case "interactionstepcmds_finish_init_common_bar":
				ShowCommonBar();
				break;
			}
		}

		protected override void SetInteractionInfo()
		{
			_interactionPrefabPath = "z_0x82b1.seg/prefab/interaction_0x82b1.prefab";
			_bookPageTexturePath = "z_0x82b1.seg/texture/bookpage.png";
		}

		protected override void InitWidget()
		{
			base.InitWidget();
			_interactionWidget = this.AddWidget<Interaction_0x82b1_Widget>(_interactionTrans);
			Interaction_0x82b1_Widget interaction_0x82b1_Widget = _interactionWidget as Interaction_0x82b1_Widget;
			// Four flowers are read from the first four children of the container, so it must have
			// at least four. Each starts hidden, at zero scale and tilted 10 degrees on X, so that
			// InitStep can pop it in.
			_flowers = new FlowerItem[4];
			Transform parent = interaction_0x82b1_Widget.FlowerGame.transform.Find("花Cut");
			for (int i = 0; i < 4; i++)
			{
				_flowers[i] = this.AddWidget<FlowerItem>(parent.GetChild(i));
				_flowers[i].SetOutScreenPos(interaction_0x82b1_Widget.OutScreenPos.transform);
				_flowers[i].SetCutedNum(i);
				_flowers[i].gameObject.SetActive(value: false);
				_flowers[i].transform.localScale = Vector3.zero;
				_flowers[i].transform.localEulerAngles = new Vector3(10f, 0f, 0f);
			}
			// All three controls sit on the same FlowerGame transform, and the manager gets the
			// other two so it can drive them as it changes state.
			_selectVaseControl = this.AddWidget<SelectVaseControl>(interaction_0x82b1_Widget.FlowerGame.transform);
			_putFlowerInVaseControl = this.AddWidget<PutFlowerInVaseControl>(interaction_0x82b1_Widget.FlowerGame.transform);
			_flowerManager = this.AddWidget<FlowerManager>(interaction_0x82b1_Widget.FlowerGame.transform);
			_flowerManager.SetControls(_selectVaseControl, _putFlowerInVaseControl);
			// On TV the remote-control cursor is hidden for this step.
			if (ChineseCharacterUtility.IsTV())
			{
				RemoteControlManager.IsShowCursor = false;
			}
		}

		/// <summary>
		/// Shows every flower and scales it from zero to one over 0.2 s. SetLink kills the tween if
		/// the flower's GameObject is destroyed.
		/// </summary>
		public void InitStep()
		{
			for (int i = 0; i < _flowers.Length; i++)
			{
				_flowers[i].gameObject.SetActive(value: true);
				_flowers[i].transform.DOScale(Vector3.one, 0.2f).SetLink(_flowers[i].gameObject);
			}
            SetCharacterEffect();
		}
        /// <summary>
        /// Polls every 0.5 s until FlowerManager exposes characterEff, then gives it to each
        /// flower. The poll stops early if the block has been destroyed. The delay follows
        /// Time.timeScale, and cancellation is suppressed so it cannot throw.
        /// </summary>
        async void SetCharacterEffect()
        {
            while (_flowerManager.characterEff == null)
            {
                await UniTask.DelaySeconds(0.5f, ignoreTimeScale:false, PlayerLoopTiming.Update).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
            }
            for (int i = 0; i < _flowers.Length; i++)
			{
				_flowers[i].SetCharacterEffect(_flowerManager.characterEff, _character);
			}
        }

		/// <summary>
		/// Passed to FlowerManager.InitGame as a callback; it tilts every flower to 20 degrees on X
		/// over 0.6 s.
		/// </summary>
		private void RotateFlower()
		{
			for (int i = 0; i < _flowers.Length; i++)
			{
				_flowers[i].transform.DOLocalRotate(new Vector3(20f, 0f, 0f), 0.6f).SetEase(Ease.Linear).SetLink(_flowers[i].gameObject);
			}
		}

		/// <summary>
		/// Shifts only the flowers after the current one by 2 units on local X. With
		/// _cutFlowerIndex 1, flowers 2 and 3 move; at index 3 nothing moves. Each x is read before
		/// DOKill, so a shift starts from wherever a running tween left the flower.
		/// </summary>
		public void MoveOtherFlower(bool isMoveLeft, float time)
		{
			if (_cutFlowerIndex + 1 < _flowers.Length)
			{
				if (isMoveLeft)
				{
					for (int i = _cutFlowerIndex + 1; i < _flowers.Length; i++)
					{
						float x = _flowers[i].transform.localPosition.x;
						_flowers[i].transform.DOKill();
						_flowers[i].transform.DOLocalMoveX(x - 2f, time).SetEase(Ease.Linear).SetLink(_flowers[i].gameObject);
					}
				}
				else
				{
					for (int j = _cutFlowerIndex + 1; j < _flowers.Length; j++)
					{
						float x2 = _flowers[j].transform.localPosition.x;
						_flowers[j].transform.DOKill();
						_flowers[j].transform.DOLocalMoveX(x2 + 2f, time).SetEase(Ease.Linear).SetLink(_flowers[j].gameObject);
					}
				}
			}
		}

		/// <summary>
		/// Increments first, then checks the index. With four flowers, the call made at index 3
		/// raises it to 4, which sends the change-to-next-flower notice instead of cutting. The
		/// index is not reset here.
		/// </summary>
		public void ChangetoNextFlower()
		{
			_cutFlowerIndex++;
			if (_cutFlowerIndex >= _flowers.Length)
			{
				AppCore.Facade.SendNotification("interaction_0x82b1cmds_change_to_next_flower");
			}
			else
			{
				CutOneFlower();
			}
		}

		/// <summary>
		/// Gives the current flower a widget wrapping the main scene camera's transform;
		/// _cutFlowerIndex must still be below the flower count.
		/// </summary>
		private void CutOneFlower()
		{
			Transform transform = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera.transform;
			_flowers[_cutFlowerIndex].MoveToNextCutPos(this.AddWidget<TransformCommonMethodWidget>(transform));
		}

		/// <summary>
		/// Reminder voice, played each time the mediator's repeating tip timer fires.
		/// </summary>
		private void PlayCutTipSound()
		{
			Audio.Voice.Play("z_0x82b1.seg/audio/voice/vxzhua002.ogg");
		}

		private void ShowCommonBar()
		{
			if (_currentStep == StepType.SelectVase)
			{
				_selectVaseControl.EnterStep();
			}
		}

		protected override void InitPageItem()
		{
			base.InitPageItem();
			// Publishes this interaction's page item table together with the widget's page items.
			SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x82b1().pageItemInfoDic, _interactionWidget.PageItems);
		}

		protected override void GetAudioReady()
		{
			// Set before the base call so the base setup can use this audio type.
			_audioType = typeof(z_0x82b1_seg.audio);
			base.GetAudioReady();
		}

		protected override void InitInteraction()
		{
			base.InitInteraction();
			// Assigned after the base call, so it overrides any value the base set.
			_isNeedInteractionCharacter = false;
		}

		protected override void StartInteraction()
		{
			base.StartInteraction();
			SendNotification("scenecameracmds_enable_prop_camera");
			// Enables the prop camera, then runs the intro coroutine on RefSObject.
			_curCor = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
		}

		/// <summary>
		/// Shows the flowers and initialises the manager with the rotation callback. It then waits
		/// 0.3 s, the intro voice length plus 0.3 s, and another 0.3 s. OnFinish is registered
		/// before EnterGame so the manager can report the end.
		/// </summary>
		private IEnumerator StartTalk()
		{
			InitStep();
			_flowerManager.InitGame(RotateFlower);
			yield return global::ILRuntime.Redstone.Coro.Wait(0.3f);
			yield return global::ILRuntime.Redstone.Coro.Wait(Audio.Voice.Play("z_0x82b1.seg/audio/voice/vxzhua001.ogg").Length + 0.3f);
			yield return global::ILRuntime.Redstone.Coro.Wait(0.3f);
			_flowerManager.SetFinish(OnFinish);
			_flowerManager.EnterGame(_character);
		}

		/// <summary>
		/// Reached from FlowerManager's finish callback or from the finish_game notice; it replaces
		/// _curCor with the ending coroutine.
		/// </summary>
		private void OnFinish()
		{
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
		}

        /// <summary>
        /// Sends the camera back over 0.5 s and shows the finish effect. It waits for the closing
        /// voice plus 0.3 s, then 0.8 s more, then calls Finish.
        /// </summary>
        IEnumerator EndTalk()
        {
            SendNotification("scenecameracmds_move_to_ori_point", 0.5f);
            SendNotification("characterlearningcmds_show_finish_effect");
            yield return global::ILRuntime.Redstone.Coro.Wait(Audio.Voice.Play("z_0x82b1.seg/audio/voice/vxzhua003.ogg").Length + 0.3f);
            yield return global::ILRuntime.Redstone.Coro.Wait(0.8f);
            Finish();
        }

        /// <summary>
        /// When called from EndTalk, the coroutine stopped here is the one that made the call.
        /// </summary>
        public override void Finish()
		{
			if (_curCor != null)
			{
				ChineseCharacterUtility.RemoveCor(_curCor);
			}
			base.Finish();
		}

        /// <summary>
        /// Also closes the arrow window and the common option bar before the base forced finish.
        /// </summary>
        public override void ForceFinish()
		{
			if (_curCor != null)
			{
				ChineseCharacterUtility.RemoveCor(_curCor);
			}
			AppCore.UI.Close(UIs.WndFlowerArrows);
			AppCore.UI.Close(UIs.WndCommonOptionBar);
			base.ForceFinish();
		}

		/// <summary>
		/// Null checks let this run even if InitWidget never created the flowers or the put-flower
		/// control.
		/// </summary>
		protected override void CommonFinish()
		{
			for (int i = 0; _flowers != null && i < _flowers.Length; i++)
			{
                _flowers[i]?.UnbindTVButton();
			}
			_putFlowerInVaseControl?.UnbindTVButton();
			base.CommonFinish();
		}
	}
}
