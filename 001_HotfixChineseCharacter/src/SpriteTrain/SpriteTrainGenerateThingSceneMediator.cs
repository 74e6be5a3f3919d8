/*
 * Drives the generate-thing writing exercise. Process loops over QuestionCount questions. For each
 * one, UpdateExam creates the target word, the loop waits for the write to finish and the answer
 * to be reported, then the completion effect plays. After that comes either the right-answer
 * branch, where the sprite eats the chosen food, or the wrong-answer branch. Pen type arrives
 * through the CHANGE_PEN notice and chooses which food is eaten. The flags _isWaitingAnswer,
 * _isWaitingCreateWord, _isFinishWriteProcess and _isPlayingCompleteEffect are shared with the
 * base class and act as hand-offs between this coroutine and notice handlers.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
	public class SpriteTrainGenerateThingSceneMediator : SpriteTrainWriteBaseSceneMediator
	{
		public new const string NAME = "SpriteTrainGenerateThingSceneMediator";
		private readonly SpriteTrainGenerateThingSceneView _view;
		private readonly SScene _sscene;
		/// <summary>
		/// Set only by the CHANGE_PEN notice; SelectedRight switches on it to pick the food.
		/// </summary>
		private PenType _penType;

		public SpriteTrainGenerateThingSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
		{
			_view = viewComponent as SpriteTrainGenerateThingSceneView;
			_sscene = scene;
			_trainingType = TrainingItemType.GenerateThing;
		}
		
		public override void ManualBindUI()
		{
			UIManager.BindUI(_view.UI_Frm_GenerateThing.transform, typeof(UI_Frm_GenerateThingView), UIs.FrmGenerateThing);
		}

		public override List<string> ListenNotices()
		{
			var notices = new List<string>
			{
				SpriteTrainCommonCmds.CHANGE_PEN
			};
			notices.AddRange(base.ListenNotices());
			return notices;
		}

		public override void HandleNotices(string name, object[] args)
		{
			base.HandleNotices(name, args);
			switch (name)
			{
				case SpriteTrainCommonCmds.CHANGE_PEN:
					_penType = (PenType) args[0];
					break;
				case SpriteTrainCommonCmds.PLAY_WORD_APPEAR_EFFECT:
					EffectManager.PlayHolders(_view.WordAppearEffect.name, _view.WordAppearEffect);
					break;
			}
		}

		public override void Init()
		{
			base.Init();
			SendNotification(AudioPlayManagerCmds.PLAY_BGM, "spritetraincommon.seg/audio/bgm/bgmcgszb01040.ogg", BgmAudioType.Training);
		}

		public override IEnumerator Process()
		{
			// Progress restarts at zero each time Process runs; the outer loop counts up to
			// QuestionCount.
			_spriteTrainCommonProxy.FinishExamCount = 0;
			while (_spriteTrainCommonProxy.FinishExamCount < QuestionCount)
			{
				yield return UpdateExam();
				_isWaitingAnswer = true;
				// Polls once per frame. When writing has finished, it plays the current word's
				// audio and reports the right answer ID through HasRespond. The loop ends once
				// _isWaitingAnswer turns false.
				while (_isWaitingAnswer)//等待老师倾听玩家回答答案
				{
					yield return null;
					if(_isFinishWriteProcess)
					{
						yield return PlayWordsAudioCoroutineID(_currentWord, true, false);
						HasRespond(_spriteTrainCommonProxy.RightAnswerID);
					}
				}

				SendNotification(SpriteTrainCommonCmds.SET_IS_WRITING_COMPLETE, true);

				CurLink = TrainingLinkType.PauseTraining;

				EffectManager.HideHolders(_view.WordAppearEffect.name, _view.WordAppearEffect);

				// The effect's target is the branch tip projected to screen space by the main
				// camera, paired with whether the answer was correct.
				SendNotification(SpriteTrainCommonCmds.PLAY_WRITE_COMPLETE_EFFECT, _view.MainCamera_Camera.WorldToScreenPoint(_view.EffectMoveTarget_Transform.position), _isCorrect);

				_isPlayingCompleteEffect = true;
				// Blocks until _isPlayingCompleteEffect is reset, so right/wrong handling starts
				// only after the completion effect ends.
				while (_isPlayingCompleteEffect)
				{
					yield return null;
				}

				if (_isCorrect)
				{
					yield return SelectedRight();
					yield return PlayAddEffect();
				}
				else
				{
					yield return SelectedMistake();
					// After three wrong tries, the add effect plays only once the wrong count has
					// reached _errorValue. Otherwise tips are muted for 0.5 s while the tip audio
					// stops and a progress notice is sent with false.
					if (_spriteTrainCommonProxy.IsWrong3Times)
					{
						if (_currentWrongCount >= _errorValue)
						{
							yield return PlayAddEffect();
						}
					}
					else
					{
						_isAllowPlayTip = false;
						_audioWidget.StopTipAudio();
						SendNotification("spritetraincommoncmds_progress_up", false);
						yield return Coro.Wait(0.5f);
						_isAllowPlayTip = true;
					}
				}
			}
			// Reached only after FinishExamCount reaches QuestionCount; the finish sequence runs
			// before the item is marked finished.
			CurLink = TrainingLinkType.CompleteTraining;
			yield return FinishProcess();
			FinishCurrentItem();
		}

		protected override IEnumerator UpdateExam()
		{
			yield return base.UpdateExam();
			// The old word is deleted and a 0.2 s pause taken before the voice prompt and the new
			// word, which is the right answer's WORD from CurrentTestList.
			SendNotification(SpriteTrainCommonCmds.DELETE_WORD);
			yield return Coro.Wait(0.2f);
			yield return PlayWriteAudioVoice();
			SendNotification(SpriteTrainCommonCmds.CREATE_WORD, _spriteTrainCommonProxy.CurrentTestList[_spriteTrainCommonProxy.RightAnswerID].WORD);
			_isWaitingCreateWord = true;
			while (_isWaitingCreateWord)
			{
				yield return null;
			}
			// Cleared after the word exists, so Process waits for a fresh write on this question.
			_isFinishWriteProcess = false;
		}
		protected override IEnumerator SelectedRight()
		{
			// The success audio starts before the base right-answer sequence; the branch sound and
			// shake follow it.
			_audioWidget.PlayWriteSuccessAudio();
				
			yield return base.SelectedRight();
			
			Audio.Sound.PlayAsync("spritetraingeneratething.seg/audio/sound/sfxcgszb01068.ogg", Token, false);

			_view.BranchAnimator.SetTrigger("Shake");
			yield return Coro.Wait(0.3f);
			
			// Strawberry and pancake each map to one food object; any other pen type eats nothing.
			switch (_penType)
			{
				case PenType.草莓:
					yield return EatFood(_view.FoodFruit);
					break;
				case PenType.大饼:
					yield return EatFood(_view.FoodCake);
					break;
			}
		}

		protected override IEnumerator SelectedMistake()
		{
			yield return base.SelectedMistake();
			_view.BranchAnimator.SetTrigger("Shake");
			yield return PlaySpriteDespair();
		}
		
		protected override IEnumerator FinishProcess()
		{
			SendNotification("spritetraincommoncmds_close_panel");
			yield return Coro.Wait(1f);
			SendNotification(SpriteTrainGenerateThingCmds.COMPLETE_UI, false);
			_view.ScoreCamera_Object.SetActive(false);
		}

		/// <summary>
		/// Moves the food from the branch start to just in front of the sprite's mouth (z offset
		/// -2) over 1 s. It plays the eat effect at the mouth when one exists, shrinks the food
		/// over 0.3 s while the eat animation runs, then hides the food and restores its scale so
		/// it can be reused.
		/// </summary>
		private IEnumerator EatFood(Transform food)
		{
			food.position = _view.BranchStartPoint.position;
			Vector3 foodOldScale = food.localScale;
			food.gameObject.SetActive(true);
			var endValue = _spriteWidget.GetSpriteMouthPos() + new Vector3(0, 0, -2);
			// SetLink ties the tween to the food object's lifetime in DOTween.
			food.DOMove(endValue, 1f).SetLink(food.gameObject);
			yield return Coro.Wait(1);
			if (_spriteWidget.MouthTransform != null)
			{
				// The effect is reparented to the mouth and its local transform reset, so it sits
				// exactly on the mouth at unit scale.
				_view.EatEffect.transform.SetParent(_spriteWidget.MouthTransform);
				_view.EatEffect.transform.localPosition = Vector3.zero;
				_view.EatEffect.transform.localEulerAngles = Vector3.zero;
				_view.EatEffect.transform.localScale = Vector3.one;
				EffectManager.PlayHolders(_view.EatEffect.name, _view.EatEffect);
			}
			// PlaySpriteEat returns the eat animation's length, which sets how long to wait before
			// cleanup.
			float playTime = PlaySpriteEat();
			food.DOScale(0, 0.3f).SetLink(food.gameObject);
			yield return Coro.Wait(playTime);
			EffectManager.HideHolders(_view.EatEffect.name, _view.EatEffect);
			food.gameObject.SetActive(false);
			food.localScale = foodOldScale;
			_spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
		}
	}
}
