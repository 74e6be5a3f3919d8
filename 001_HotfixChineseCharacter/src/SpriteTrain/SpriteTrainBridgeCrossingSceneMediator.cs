/*
 * Runs a sentence-ordering exercise. The sentence is split into terms, which are shuffled onto
 * stones. The player drags each stone onto an answer slot, and the slot order is checked against
 * the sentence. A right answer plays a bridge-crossing sequence in which the sprite eats a loaded
 * prop, and a wrong answer auto-completes the bridge. Stone widgets and sit widgets are paired by
 * child index under their parents, and `UpdateStoneData` trims the working `_cur` lists to the
 * number of terms. Drag callbacks (`OnStoneClickDown`, `CheckCanChangeSit`, `OnStoneClickUp`) move
 * stones between sits and decide when the sure button appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.ScreenAdapter;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.SpriteTrain {
	/// <summary>
	/// Relies on the base mediator to call `OnInitData`, `OnInitWidget` and `Init` before
	/// `UpdateExam`, because the lists and the captured field of view are created there.
	/// </summary>
	public class SpriteTrainBridgeCrossingSceneMediator : SpriteTrainWordSentenceBaseSceneMediator {	
		public new const string NAME = "SpriteTrainBridgeCrossingSceneMediator";

		private readonly SpriteTrainBridgeCrossingSceneView _view;

		private readonly SScene _sscene;

		/// <summary>
		/// `_stoneSitList[i]` is the home sit of `_stoneScriptList[i]`; both are filled from the
		/// same child index in `OnInitWidget`, so the two lists always have equal length.
		/// </summary>
		private List<TBridgeCrossingSitWidget> _stoneSitList;
		/// <summary>
		/// Answer slots are indexed by term position, so slot k expects the term
		/// `_splitContents[k]`.
		/// </summary>
		private List<TBridgeCrossingSitWidget> _answerSitList;
		private List<TBridgeCrossingStoneWidget> _stoneScriptList;
		/// <summary>
		/// The `_cur` lists start as copies of the full sit lists and are shortened from the end to
		/// the term count for each question; `GetSit` and the completeness check only look at
		/// these.
		/// </summary>
		private List<TBridgeCrossingSitWidget> _curStoneSitList;
		private List<TBridgeCrossingSitWidget> _curAnswerSitList;
		
		/// <summary>
		/// These three fields are captured in `OnStoneClickDown` and read during the drop check and
		/// in `ShowAllSitStone`.
		/// </summary>
		private int _currentClickID;
		private int _currentClickAnswerID;
		private string _currentClickStr;
		/// <summary>
		/// Stays true while a stone is held; the sure button, looping sentence audio and tip audio
		/// are ignored while it is set.
		/// </summary>
		private bool _isDragStone = false;
		/// <summary>
		/// The prop instance for the current question, chosen in `UpdateExam` and animated by the
		/// crossing and finish sequences.
		/// </summary>
		private Transform _currentGiftTran;

		private List<string> _splitContents = new List<string>();
		
		/// <summary>
		/// Filled by `LoadProp` in question order, with the challenge cup added last, so index
		/// equals finished-exam count.
		/// </summary>
		private List<GameObject> _gift = new List<GameObject>();

		private readonly float _spiritMoveSpeed = 1.0f;

		/// <summary>
		/// Camera field of view captured at init; the close-up zooms to 60% of it and the return
		/// tween restores it.
		/// </summary>
		private float _size;

		/// <summary>
		/// Counts right-answer steps; `SelectedRightStep` creates a new sprite only while the count
		/// is below 6.
		/// </summary>
		private int _answerTimer;

		public SpriteTrainBridgeCrossingSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent) {
			_view = viewComponent as SpriteTrainBridgeCrossingSceneView;
			_sscene = scene;
			_trainingType = TrainingItemType.BridgeCrossing;
		}

		public override void ManualBindUI() {
			UIManager.BindUI(_view.UI_Frm_BridgeCrossing.transform,typeof(UI_Frm_BridgeCrossingView),Hotfix.ChineseCharacter.Main.UIs.FrmBridgeCrossing);
		}

		/// <summary>
		/// Adds the two sit notices to the base list, so other code can move stones into or out of
		/// sits by sending them.
		/// </summary>
		public override List<string> ListenNotices() {
			var list = new List<string> {
				"spritetrainbridgecrossingcmds_sit_add_stone",
				"spritetrainbridgecrossingcmds_sit_delete_stone"
			};
			list.AddRange(base.ListenNotices());
			return list;
		}

		/// <summary>
		/// Both notices carry the sit transform in `args[0]`, and the add notice carries the stone
		/// transform in `args[1]`.
		/// </summary>
		public override void HandleNotices(string name, object[] args) {
			base.HandleNotices(name, args);
			switch (name) {
				case "spritetrainbridgecrossingcmds_sit_add_stone":
					OnSitAddStone((Transform)args[0], (Transform)args[1]);
					break;
				case "spritetrainbridgecrossingcmds_sit_delete_stone":
					OnSitDeleteStone((Transform)args[0]);
					break;
			}
		}
		
		public override void OnInitData() {
			base.OnInitData();
			_isPlayAddEffectInProcess = false;
			_stoneSitList = new List<TBridgeCrossingSitWidget>();
			_answerSitList = new List<TBridgeCrossingSitWidget>();
			_stoneScriptList = new List<TBridgeCrossingStoneWidget>();
			_curStoneSitList = new List<TBridgeCrossingSitWidget>();
			_curAnswerSitList = new List<TBridgeCrossingSitWidget>();
			_isLoadOtherDone = false;
			// Stored before any tween changes the camera, so later zooms always scale from the
			// original value.
			_size = _view.MainCamera_Camera.fieldOfView;
		}
		
		/// <summary>
		/// Each child of `StoneParent` must have a child named "Stone"; that stone is bound to the
		/// same index as its sit and starts seated there.
		/// </summary>
		public override void OnInitWidget() {
			base.OnInitWidget();
			for (int i = 0; i < _view.StoneParent_Transform.childCount; i++) {
				Transform tran = _view.StoneParent_Transform.GetChild(i);
				_stoneSitList.Add(AddWidget<TBridgeCrossingSitWidget>(tran));
				tran = tran.Find("Stone");
				_stoneScriptList.Add(AddWidget<TBridgeCrossingStoneWidget>(tran));
				_stoneSitList[i].AddStone(_stoneScriptList[i].transform);
			}
			for (int i = 0; i < _stoneScriptList.Count; i++) {
				// The index `i` passed to `Init` is the id later reported to `OnStoneClickDown`
				// and used to index `_curStoneSitList`.
				_stoneScriptList[i].Init(i, _view.DragParent_Transform, _view.DragCamera_Camera);
				_stoneScriptList[i].SetCallback(OnStoneClickUp, CheckCanChangeSit, OnStoneClickDown);
			}
			// Answer sits are taken in child order, which defines term positions.
			for (int i = 0; i < _view.AnswerAreaParent_Transform.childCount; i++) {
				Transform tran = _view.AnswerAreaParent_Transform.GetChild(i);
				_answerSitList.Add(AddWidget<TBridgeCrossingSitWidget>(tran));
			}
		}
		
		/// <summary>
		/// Fills the `_cur` lists and hides sit markers, switches on the four effect objects, sets
		/// a shader property on each fire particle material, then starts the background music.
		/// </summary>
		public override void Init() {
			base.Init();
			InitCurList();
			_view.FinishEffect.SetActive(true);
			_view.PaoPEffect.SetActive(true);
			_view.EatEffect.SetActive(true);
			_view.FireEffect.SetActive(true);
			Transform tran = _view.FireEffect.transform.GetChild(0);
			for (int i = 0; i < tran.childCount; i++) {
				tran.GetChild(i).GetComponent<ParticleSystemRenderer>().material.SetFloat("_ZTest", 8);
			}
			SendNotification("audioplaymanagercmds_play_bgm", "spritetraincommon.seg/audio/bgm/bgmcgszb01042.ogg", BgmAudioType.Training);
		}

		/// <summary>
		/// Restores the full sit lists before each question, so that `UpdateStoneData` can trim
		/// them again for a sentence of a different length.
		/// </summary>
		private void InitCurList() {
			_curStoneSitList.Clear();
			_curAnswerSitList.Clear();
			for (int i = 0; i < _stoneSitList.Count; i++) {
				_curStoneSitList.Add(_stoneSitList[i]);
			}
			for (int i = 0; i < _answerSitList.Count; i++) {
				_curAnswerSitList.Add(_answerSitList[i]);
			}
			HideAllSitStone();
		}
		
		/// <summary>
		/// Each question first resets the sit lists, picks the prop and runs the sprite in from the
		/// left. It then runs the base update, waits for the opening voice and sometimes replays
		/// the sentence, and only then deals the stones.
		/// </summary>
		protected override IEnumerator UpdateExam() {
			InitCurList();
			// When there are more exams than loaded props, the last prop (the cup) is reused.
			// Example: with 4 props loaded and `FinishExamCount` 5, index 3 is used.
			if (_spriteTrainCommonProxy.FinishExamCount >= _gift.Count) {
				_currentGiftTran = _gift[_gift.Count - 1].transform;
			} else {
				_currentGiftTran = _gift[_spriteTrainCommonProxy.FinishExamCount].transform;
			}
			// The run-in only plays when the sprite is not already within 0.1 units of the left
			// point, for example after it ran off to the right at the end of a crossing.
			if (Vector3.Magnitude(_view.LeftPoint_Transform.position - _view.SpriteParent_Transform.position) > 0.1f) {
				_view.SpriteParent_Transform.DOKill();
				_view.SpriteParent_Transform.position = _view.LeftPoint_Transform.position + new Vector3(-5f, 0, 0);
				// The start is fixed 5 units left, so the run takes 5 / 1.0 * 0.4 = 2 seconds.
				float Time = Vector3.Magnitude(_view.SpriteParent_Transform.position - _view.LeftPoint_Transform.position) / _spiritMoveSpeed * 0.4f;
				_view.SpriteParent_Transform.DOMove(_view.LeftPoint_Transform.position, Time)
					.SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject);
				_spriteWidget.PlaySpriteAnimation(AnimationTrigger.Run);
				float propScaleTime = 0.3f;
				// The prop's authored scale is saved so it can pop from zero back to that size.
				Vector3 propScale = _currentGiftTran.localScale;
				_currentGiftTran.localScale = Vector3.zero;
				_currentGiftTran.gameObject.SetActive(true);
				Audio.Sound.PlayAsync("spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01047.ogg", Token);
				_view.Bubble_Transform.DOScale(2f, propScaleTime).SetLink(_view.Bubble_Transform.gameObject);
				_currentGiftTran.DOScale(propScale, propScaleTime).SetLink(_currentGiftTran.gameObject);
				yield return Coro.Wait(Time);
			}
			_spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
			yield return base.UpdateExam();
			while (_isPlayingBeginVoice) {
				yield return null;
			}
			// The sentence is force-played when the last answer was right or after exactly one
			// wrong try, and dealing the stones waits for the `ForcePlayWord` callback.
			if (_isAnswerRight || _currentWrongCount == 1) {
				bool isForcePlayWord = true;
				_audioWidget.ForcePlayWord(_curWordGroupOrSentence, true, true, () => { isForcePlayWord = false; });
				while(isForcePlayWord) yield return null;
			}
			yield return UpdateStoneData();
		}

		/// <summary>
		/// Deals one shuffled term per stone. Stone i receives term `indexList[i]`, and that term
		/// index is the stone's answer id. Stones beyond the term count are dropped from the `_cur`
		/// lists. Pass `false` to leave stones unclickable, as in the guided auto-complete.
		/// </summary>
		private IEnumerator UpdateStoneData(bool isCanClick = true) {
			ResetAllStone();
			_splitContents.Clear();
			// Each stone's text comes from this term list, and the sure button compares the
			// concatenated terms against `_curWordGroupOrSentence`.
			_splitContents = _spriteTrainCommonProxy.ConvertSentenceToTerms(_curWordGroupOrSentence);
			List<int> indexList = new List<int>();
			for (int i = 0; i < _splitContents.Count; i++) {
				indexList.Add(i);
			}
			// Only the order of indices is shuffled, so the terms themselves stay in sentence
			// order for the answer sits.
			ChineseCharacterUtility.OutOfOrder(indexList);
			Audio.Sound.PlayAsync("spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01048.ogg", Token);
			for (int i = 0; i < _stoneScriptList.Count; i++) {
				if (_splitContents.Count > i) {
					int value = indexList[i];
					string result = _splitContents[value].ToString();
					_stoneScriptList[i].UpdateData(result, value, true);
					if (_curStoneSitList.Count > i) {
						_curStoneSitList[i].SetWord(result);
					}
					// Answer sit `value` gets the word that belongs at that position, which lets
					// the drop check accept a stone whose word matches even if its id differs.
					if (_curAnswerSitList.Count > value) {
						_curAnswerSitList[value].SetWord(result);
					}
					yield return null;
				} else {
					// Runs once for each stone past the term count, always removing the last
					// entry. Example: 5 sits and 3 terms lead to two removals, leaving 3 sits in
					// each list.
					_curStoneSitList.RemoveAt(_curStoneSitList.Count - 1);
					_curAnswerSitList.RemoveAt(_curAnswerSitList.Count - 1);
				}
			}
			// Pops every sit from scale 0, with stone sits ending at 0.9 and answer sits at 1,
			// over the default 0.5 seconds.
			ShowAllSit(0f, 1f);
			yield return Coro.Wait(0.5f);
			SetAllStoneCanClick(isCanClick);
		}
		
		/// <summary>
		/// Hides stone sits, plays the add effect, and except on the last question plays the
		/// crossing and clears the answer row. It then swaps in a new sprite for the first five
		/// right answers, runs the base step, shows the continuous-likes notice at a streak of 6,
		/// and empties the answer sits.
		/// </summary>
		protected override IEnumerator SelectedRightStep(bool isRight) {
			_answerTimer++;
			for (int i = 0; i < _curStoneSitList.Count; i++) {
				_curStoneSitList[i].transform.localScale = Vector3.zero;
			}

			yield return PlayAddEffect();
			if (_spriteTrainCommonProxy.FinishExamCount != QuestionCount) {
				yield return PlaySpiritCrossingBridge();
				Audio.Sound.PlayAsync("spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01054.ogg", Token);
				for (int i = 0; i < _answerSitList.Count; i++) {
					_answerSitList[i].transform.DOScale(0f, 0.5f).SetLink(_answerSitList[i].gameObject);
				}
				yield return Coro.Wait(0.5f);
			}
			if (_answerTimer < 6) {
				// `TBPalyEffect` parents `EatEffect` under the sprite mouth; it is detached here
				// before the sprite is replaced.
				_view.EatEffect.transform.SetParent(null);
				UniTask createNewSpriteTask = CreateNewSprite();
				// The UniTask is polled from the coroutine every 0.1 seconds, because the
				// coroutine cannot await it directly.
				while (createNewSpriteTask.Status == UniTaskStatus.Pending) {
					yield return Coro.Wait(0.1f);
				}
				
			}
			
			yield return base.SelectedRightStep(isRight);
			if (_proxy.continueLikesNum == 6) {
				AppCore.Facade.SendNotification("settlementcmds_show_continuous_likes",_proxy.continueLikesNum);
				
				yield return Coro.Wait(1.5f);
				
			}
			// Clears the answer row only after the base step, so the filled bridge stays visible
			// through it.
			for (int i = 0; i < _curAnswerSitList.Count; i++) {
				_curAnswerSitList[i].DeleteStone();
			}
		}
		
		/// <summary>
		/// Three-wrong case: the answer row is hidden and error audio plays. In the guided link the
		/// full list is rebuilt, stones are dealt unclickable and placed automatically, and the
		/// right-answer path is replayed. Otherwise the base handler runs.
		/// </summary>
		protected override IEnumerator SelectedMistake() {
			for (int i = 0; i < _stoneSitList.Count; i++) {
				_stoneSitList[i].transform.localScale = Vector3.zero;
			}
			if (_spriteTrainCommonProxy.IsWrong3Times) {
				for (int i = 0; i < _answerSitList.Count; i++) {
					_answerSitList[i].transform.DOScale(0f, 0.5f).SetLink(_answerSitList[i].gameObject);
				}
				yield return PlayErrorAudioFeedback();
				if (CurLink == TrainingLinkType.WaitGuideComplete) {
					InitCurList();
					yield return UpdateStoneData(false);
					yield return AutoCompleteTrain();
					yield return SelectedRightStep(false);
					yield return PlayAddEffect();
				} else {
					yield return base.SelectedMistake();
				}
			} else {
				_isAllowPlayTip = false;
				_audioWidget.StopTipAudio();
				Audio.Sound.PlayAsync("spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01054.ogg", Token);
				// Only stones that carried a term are shrunk; spare stones stay as they are.
				for (int i = 0; i < _splitContents.Count; i++) {
					if (i < _stoneScriptList.Count) {
						_stoneScriptList[i].transform.DOScale(0, 0.5f).SetLink(_stoneScriptList[i].gameObject);
					}
				}

				SendNotification("spritetraincommoncmds_progress_up", false);
				yield return _audioWidget.PlayVoiceCoroutineID(_audioWidget.PlaySentenceThirdErrorAudio());
				// Auto-completion runs as a separate coroutine, so the stones move while the
				// sentence plays.
				StartCor("AutoCompleteTrain", AutoCompleteTrain());
				bool isForcePlayWord = true;
				_audioWidget.ForcePlayWord(_curWordGroupOrSentence, true, true, () => { isForcePlayWord = false; });
				// Waits at least 3.2 seconds, then further until the forced word playback reports
				// completion.
				yield return Coro.Wait(3.2f);
				while(isForcePlayWord) yield return null;
				
				for (int i = 0; i < _answerSitList.Count; i++) {
					_answerSitList[i].transform.DOScale(0f, 0.5f).SetLink(_answerSitList[i].gameObject);
				}
				yield return Coro.Wait(0.5f);
				yield return base.SelectedMistake();
				_isAllowPlayTip = true;
			}
		}
		
		/// <summary>
		/// After an optional celebration, the score camera is shown and the prop flies to screen
		/// centre at 2.5 times its scale before the base finish runs. The complete-UI flag is
		/// switched on for the finish and off 1.5 seconds later.
		/// </summary>
		protected override IEnumerator FinishProcess() {
			if (_isCorrect) {
				yield return RightFininsh();
			}
			yield return PlayAddEffect();
			yield return PlaySpriteFinishHappy();
			_view.ScoreCamera_Object.SetActive(true);
			SendNotification("spritetraincommoncmds_close_panel");
			SendNotification("spritetrainbridgecrossingcmds_complete_ui", true);
			// Moves the prop to layer 5 so the score camera can render it at the end.
			_currentGiftTran.ChangeLayer(5);
			// Screen centre is converted using the prop's current z as the depth argument.
			Vector3 pos = _view.MainCamera_Camera.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height / 2f, _currentGiftTran.position.z));
			_currentGiftTran.DOScale(2.5f, 0.5f).SetLink(_currentGiftTran.gameObject);
			_currentGiftTran.DOMove(pos, 0.5f).SetLink(_currentGiftTran.gameObject);
			yield return Coro.Wait(0.5f);
			yield return base.FinishProcess();
			yield return Coro.Wait(1.5f);
			SendNotification("spritetrainbridgecrossingcmds_complete_ui", false);
			_view.ScoreCamera_Object.SetActive(false);
		}

		/// <summary>
		/// Runs the sprite to the right point and zooms the camera to the end pose. The bubble then
		/// shrinks and the prop floats 1 unit above the sprite's head, with no eating step as there
		/// is in `PlaySpiritCrossingBridge`.
		/// </summary>
		private IEnumerator RightFininsh() {
			Audio.Sound.PlayAsync("spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01053.ogg", Token);
			var finishEffectName = _view.FinishEffect.name;
			EffectManager.PlayHolders(finishEffectName, _view.FinishEffect);
			yield return Coro.Wait(1.0f);
			Vector3 pos1 = _view.RightPoint_Transform.position;
			// Move time is distance / speed * 0.6. Example: 4 units takes 2.4 seconds.
			float spriteMoveTime1 = Vector3.Magnitude(pos1 - _view.SpriteParent_Transform.position) / _spiritMoveSpeed * 0.6f;
			_spriteWidget.PlaySpriteAnimation(AnimationTrigger.Run);
			_view.SpriteParent_Transform.DOMove(pos1, spriteMoveTime1).SetLink(_view.SpriteParent_Transform.gameObject);
			yield return Coro.Wait(spriteMoveTime1);
			EffectManager.HideHolders(finishEffectName,_view.FinishEffect);
			_spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
			_view.MainCamera_Camera.transform.DOMove(_view.EndCamera_Transform.position, 1).SetLink(_view.MainCamera_Camera.gameObject);
			_view.MainCamera_Camera.transform.DORotate(_view.EndCamera_Transform.eulerAngles, 1).SetLink(_view.MainCamera_Camera.gameObject);
			CameraScreenAdapter adapter = _view.MainCamera_Camera.gameObject.GetComponent<CameraScreenAdapter>();
			if (adapter != null) {
				UnityEngine.Object.Destroy(adapter);
			}
			// The zoom uses the field of view saved in `OnInitData`. Example: 60 becomes 36 over 1
			// second.
			_view.MainCamera_Camera.DOFieldOfView(_size * 0.6f, 1).SetLink(_view.MainCamera_Camera.gameObject);
			_spriteWidget.transform.DOLocalRotate(new Vector3(0, 62, 0), 0.3f).SetLink(_spriteWidget.gameObject);
			
			yield return Coro.Wait(1f);
			_view.Bubble_Transform.DOScale(0, 0.3f).SetLink(_view.Bubble_Transform.gameObject);
			yield return Coro.Wait(0.3f);
			
			_currentGiftTran.DOMove(_spriteWidget.GetSpriteHeadPos().position + new Vector3(0, 1f, 0), 0.5f).SetLink(_currentGiftTran.gameObject);
			yield return Coro.Wait(0.5f);
			PlayHappyEffect();
		}

		/// <summary>
		/// Places stones in term order. For each index it finds the stone whose answer id matches,
		/// tweens it onto answer sit `index` and seats it, then waits 0.8 seconds. Three terms take
		/// about 2.4 seconds plus one frame.
		/// </summary>
		private IEnumerator AutoCompleteTrain() {
			yield return null;
			int index = 0;
			while (index < _splitContents.Count) {
				for (int i = 0; i < _stoneScriptList.Count; i++) {
					if (_stoneScriptList[i].GetAnswerID() == index) {
						TBridgeCrossingSitWidget sit = _answerSitList[index];
						_stoneScriptList[i].transform.DOMove(sit.transform.position, 0.5f).SetLink(_stoneScriptList[i].gameObject);
						sit.AddStone(_stoneScriptList[i].transform);
						_stoneScriptList[i].DragSuccesss();
						break;
					}
				}
				index++;
				yield return Coro.Wait(0.8f);
			}
		}

		/// <summary>
		/// Ends a drag. It resets tip timers, hides the drag camera and clears the drag flag, then
		/// decides whether the answer row is full before hiding the sit markers.
		/// </summary>
		public void OnStoneClickUp() {
			_audioWidget.ResetPlayTipAudioLoopTime();
			_audioWidget.playAudioLoopTime = 0;
			_view.DragCamera_Camera.gameObject.SetActive(false);
			_isDragStone = false;
			CheckCompleteTheAnswer();
			HideAllSitStone();
		}
		
		/// <summary>
		/// Starts a drag. The stone's id, answer id and word are recorded for the drop check, and
		/// every other stone is locked so only one moves at a time.
		/// </summary>
		public void OnStoneClickDown(int id,int answerID, string str) {
			Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00001.ogg", Token);
			_audioWidget.ResetPlayTipAudioLoopTime();
			_isDragStone = true;
			_view.DragCamera_Camera.gameObject.SetActive(true);
			_currentClickID = id;
			_currentClickAnswerID = answerID;
			_currentClickStr = str;
			for (int i = 0; i < _stoneScriptList.Count; i++) {
				if (i != _currentClickID) {
					_stoneScriptList[i].SetStoneCanClick(false);
				}
			}
			// Shows the markers of every current answer sit plus the held stone's own home sit, so
			// `_currentClickID` must be below `_curStoneSitList.Count`.
			ShowAllSitStone();
		}
		
		/// <summary>
		/// Drop check called with the held stone. Only raycast hits on layer 10 count, and the
		/// first qualifying hit decides the outcome and returns. With no such hit the drop is a
		/// `DragFailure`.
		/// </summary>
		public void CheckCanChangeSit(TBridgeCrossingStoneWidget widget) {
			RaycastHit[] hits = Physics.RaycastAll(_view.DragCamera_Camera.ScreenPointToRay(Input.mousePosition), 100f);
			if (hits != null) {
				for (int i = 0; i < hits.Length; i++){
					// Each hit collider is assumed to sit two levels below its sit transform; the
					// grandparent is the sit looked up in the `_cur` lists.
					Transform tran = hits[i].transform.parent.parent;
					TBridgeCrossingSitWidget sitWidget = GetSit(tran);
					if (hits[i].transform.gameObject.layer == 10) {
						// Dropping on a stone-row sit only counts as a return home when it is the
						// stone's own original sit; any other stone sit fails.
						if(tran.parent == _view.StoneParent_Transform) {
							if (tran == widget.OrigionParent) {
								widget.BackToOrigion();
							} else {
								widget.DragFailure();
							}
							return;
						} else {
							// After three wrong tries, a drop on an occupied slot sends the seated
							// stone home and takes its place.
							if (_spriteTrainCommonProxy.IsWrong3Times) {
								bool isTransform = false;
								if (!sitWidget.IsStoneEmpty()) {
									TBridgeCrossingStoneWidget stonewidget = GetStoen(sitWidget.stone);
									if (stonewidget != null) {
										stonewidget.BackToOrigion();
									}
									sitWidget.DeleteStone();
								}
								
								if (sitWidget.IsStoneEmpty()){
									sitWidget.AddStone(widget.transform);
									isTransform = true;
								}
								if (isTransform) {
									widget.DragSuccesss();
									return;
								}
							} else {
								// In normal play, only empty answer-row sits accept a drop;
								// occupied slots and other targets send the stone home.
								if (tran.IsChildOf(_view.AnswerAreaParent_Transform)) {
									if (sitWidget.IsStoneEmpty()) {
										sitWidget.AddStone(widget.transform);
										widget.DragSuccesss();
										
										// Finds the position of the dropped-on sit in the full
										// answer list, staying -1 if it is not there.
										int id = -1;
										for (int j = 0; j < _answerSitList.Count; j++) {
											if (tran == _answerSitList[j].transform) {
												id = j;
												break;
											}
										}
										
										// A drop is kept when the position matches the stone's
										// answer id, or when the slot's word equals the stone's
										// word, which covers repeated terms. Example: for terms A,
										// B, A, the stone with id 0 dropped on slot 2 stays,
										// because the words match. A wrong drop is shown briefly
										// and then undone.
										if (id != _currentClickAnswerID && sitWidget.GetWordValue != _currentClickStr) {
											sitWidget.DeleteStone();
											StartCor("StoneBack", StoneBack(widget));
										}
									} else {
										widget.BackToOrigion();
									}
								} else {
									widget.BackToOrigion();
								}
								return;
							}
						}
					}
				}
			}
			widget.DragFailure();
		}

		/// <summary>
		/// Locks all stones for 0.5 seconds while the wrongly placed stone is visible, then sends
		/// it home and unlocks everything.
		/// </summary>
		IEnumerator StoneBack(TBridgeCrossingStoneWidget stone) {
			SetAllStoneCanClick(false);
			yield return Coro.Wait(0.5f);
			stone.BackToOrigion();
			SetAllStoneCanClick(true);
		}

		/// <summary>
		/// When any current answer sit is empty, the sure button is hidden and stones stay usable.
		/// When all are filled, stones lock and the button appears, so the player must press it
		/// before changing anything else.
		/// </summary>
		public void CheckCompleteTheAnswer() {
			for (int i = 0; i < _curAnswerSitList.Count; i++) {
				if (_curAnswerSitList[i].IsStoneEmpty()) {
					SendNotification("spritetraincommoncmds_hide_sentence_sure_button");
					SetAllStoneCanClick(true);
					return;
				}
			}
			SetAllStoneCanClick(false);
			SendNotification("spritetraincommoncmds_show_sentence_sure_button");
		}

		private void SetAllStoneCanClick(bool or) {
			for (int i = 0; i < _stoneScriptList.Count; i++) {
				_stoneScriptList[i].SetStoneCanClick(or);
			}
		}

		/// <summary>
		/// Sits beyond the term count get the matching spare stone placed into answer sit i and
		/// shown. That sit is outside `_curAnswerSitList`, so the completeness check and the sure
		/// button ignore it.
		/// </summary>
		private void ShowAllSit(float startScale, float endScale, float tweenTime = 0.5f) {
			for (int i = 0; i < _stoneScriptList.Count; i++) {
				if (_splitContents.Count > i) {
					_stoneSitList[i].transform.localScale = Vector3.one * startScale;
					_stoneSitList[i].transform.DOScale(endScale * 0.9f, tweenTime).SetLink(_stoneSitList[i].gameObject);
					_answerSitList[i].transform.localScale = Vector3.one * startScale;
					_answerSitList[i].transform.DOScale(endScale, tweenTime).SetLink(_answerSitList[i].gameObject);
				} else {
					_answerSitList[i].AddStone(_stoneScriptList[i].transform);
					_answerSitList[i].transform.localScale = Vector3.one * startScale;
					_answerSitList[i].transform.DOScale(endScale, tweenTime).SetLink(_answerSitList[i].gameObject);
				}
			}
		}
		
		/// <summary>
		/// Called on drag start to reveal the valid targets.
		/// </summary>
		private void ShowAllSitStone() {
			for (int i = 0; i < _curAnswerSitList.Count; i++) {
				_curAnswerSitList[i].sit.gameObject.SetActive(true);
			}
			_curStoneSitList[_currentClickID].sit.gameObject.SetActive(true);
		}
		
		/// <summary>
		/// Hides the markers for all current sits after a drop and on each list reset.
		/// </summary>
		private void HideAllSitStone() {
			for (int i = 0; i < _curStoneSitList.Count; i++) {
				_curStoneSitList[i].sit.gameObject.SetActive(false);
			}
			for (int i = 0; i < _curAnswerSitList.Count; i++) {
				_curAnswerSitList[i].sit.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Empties the current answer sits and returns each stone i to stone sit i with cleared
		/// text and dragging disabled. It indexes `_stoneScriptList` by stone-sit index, relying on
		/// the paired lists.
		/// </summary>
		public void ResetAllStone() {
			for (int i = 0; i < _curAnswerSitList.Count; i++) {
				_curAnswerSitList[i].DeleteStone();
			}
			for (int i = 0; i < _curStoneSitList.Count; i++) {
				_curStoneSitList[i].DeleteStone();
				_curStoneSitList[i].AddStone(_stoneScriptList[i].transform);
				_stoneScriptList[i].DragSuccesss();
				_stoneScriptList[i].ClearText();
				_stoneScriptList[i].SetNotCanDrag();
			}
		}

		/// <summary>
		/// Builds the answer by reading the seated stones in answer-sit order and concatenating
		/// their words. If it equals the sentence, `RightAnswerID` is reported; otherwise -1 is
		/// reported.
		/// </summary>
		protected override void OnClickSureButton() {
			if (_isDragStone) {
				return;
			}
			SendNotification("spritetraincommoncmds_sentence_sure_button_interactable", false);
			// Starts as null. C# concatenation treats null as empty, so "A" + "B" gives "AB"; with
			// no stones seated it stays null and never equals the sentence text.
			string sureWords = null;
			for (int i = 0; i < _curAnswerSitList.Count; i++) {
				if (!_curAnswerSitList[i].IsStoneEmpty()) {
					TBridgeCrossingStoneWidget stone = GetStoen(_curAnswerSitList[i].stone);
					if (stone != null) {
						sureWords += stone.GetWordValue;
					}
				}
			}
			SetAllStoneCanClick(false);
			if (sureWords == _curWordGroupOrSentence) {
				HasRespond(_spriteTrainCommonProxy.RightAnswerID);
			} else {
				HasRespond(-1);
			}
			SendNotification("spritetraincommoncmds_close_panel");
		}

		/// <summary>
		/// Sits outside the current lists are ignored because `GetSit` returns null for them.
		/// </summary>
		private void OnSitAddStone(Transform sitTran, Transform stone) {
			TBridgeCrossingSitWidget script = GetSit(sitTran);
			if (script != null) {
				script.AddStone(stone);
			}
		}
		
		private void OnSitDeleteStone(Transform sitTran) {
			TBridgeCrossingSitWidget script = GetSit(sitTran);
			if (script != null) {
				script.DeleteStone();
			}
		}
		
		/// <summary>
		/// Both audio overrides are skipped while a stone is held.
		/// </summary>
		protected override void LoopPlaySentenceAudio() {
			if (_isDragStone) {
				return;
			}
			base.LoopPlaySentenceAudio();
		}

		protected override void AutoPlayTipAudio() {
			if (_isDragStone) {
				return;
			}
			base.AutoPlayTipAudio();
		}

		/// <summary>
		/// Answer sits are searched before stone sits; trimmed-away sits are not found and yield
		/// null.
		/// </summary>
		private TBridgeCrossingSitWidget GetSit(Transform sitTran) {
			for (int i = 0; i < _curAnswerSitList.Count; i++) {
				if (_curAnswerSitList[i].transform == sitTran) {
					return _curAnswerSitList[i];
				}
			}
			for (int i = 0; i < _curStoneSitList.Count; i++) {
				if (_curStoneSitList[i].transform == sitTran) {
					return _curStoneSitList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Maps a seated stone transform back to its widget, returning null for a null or unknown
		/// transform.
		/// </summary>
		private TBridgeCrossingStoneWidget GetStoen(Transform stone) {
			if (stone == null) {
				return null;
			}
			for (int i = 0; i < _stoneScriptList.Count; i++) {
				if (_stoneScriptList[i].transform == stone) {
					return _stoneScriptList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Crossing sequence for a right answer that is not the last. The sentence is read and the
		/// sprite runs to the right point. The camera then zooms in, the sprite eats the prop and
		/// reacts to it, the camera zooms back out, and the sprite starts running off to the right.
		/// </summary>
		private IEnumerator PlaySpiritCrossingBridge() {
			Audio.Sound.PlayAsync("spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01053.ogg", Token);
			
			var finishEffectName = _view.FinishEffect.name;
			EffectManager.PlayHolders(finishEffectName, _view.FinishEffect);

			// Waits for the forced sentence playback before the success audio and the run.
			yield return _audioWidget.ForcePlayWordCoroutineID(_curWordGroupOrSentence, true, true, true);
			_audioWidget.PlayAnswerSuccessAudio();
			Vector3 pos1 = _view.RightPoint_Transform.position;
			float spriteMoveTime1 = Vector3.Magnitude(pos1 - _view.SpriteParent_Transform.position) / _spiritMoveSpeed * 0.6f;
			_spriteWidget.PlaySpriteAnimation(AnimationTrigger.Run);
			_view.SpriteParent_Transform.DOMove(pos1, spriteMoveTime1).SetEase(Ease.Linear).SetLink(_view.SpriteParent_Transform.gameObject);
			yield return Coro.Wait(spriteMoveTime1);
			_spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);

			_view.MainCamera_Camera.transform.DOMove(_view.EndCamera_Transform.position, 1).SetLink(_view.MainCamera_Camera.gameObject);
			_view.MainCamera_Camera.transform.DORotate(_view.EndCamera_Transform.eulerAngles, 1).SetLink(_view.MainCamera_Camera.gameObject);
			CameraScreenAdapter adapter = _view.MainCamera_Camera.gameObject.GetComponent<CameraScreenAdapter>();
			if (adapter != null) {
				UnityEngine.Object.Destroy(adapter);
			}

			_view.MainCamera_Camera.DOFieldOfView(_size * 0.6f, 1).SetLink(_view.MainCamera_Camera.gameObject);
			_spriteWidget.transform.DOLocalRotate(new Vector3(0, 62, 0), 0.3f).SetLink(_spriteWidget.gameObject);
			_view.Bubble_Transform.DOScale(0, 0.3f).SetLink(_view.Bubble_Transform.gameObject);
			yield return Coro.Wait(0.3f);
			
			// The prop's local pose is saved so it can be hidden and restored for reuse after
			// being eaten.
			Vector3 propOldPos = _currentGiftTran.localPosition;
			Vector3 propOldScale = _currentGiftTran.localScale;
			_currentGiftTran.DOMove(_spriteWidget.GetSpriteMouthPos() + new Vector3(0, 0.15f, -0.3f), 0.3f).SetLink(_currentGiftTran.gameObject);
			// The eat clip length decides how long the eat effect plays and how long the prop
			// stays hidden before being restored.
			float clipTime = PlaySpriteEat();
			yield return Coro.Wait(0.3f);
			
			EffectManager.HideHolders(finishEffectName, _view.FinishEffect);
			_currentGiftTran.DOScale(0, 0.3f).SetLink(_currentGiftTran.gameObject);
			StartCor("TBPalyEffect", TBPalyEffect(_view.EatEffect, clipTime, 0, null));
			yield return Coro.Wait(clipTime);
			_currentGiftTran.gameObject.SetActive(false);
			_currentGiftTran.localScale = propOldScale;
			_currentGiftTran.localPosition = propOldPos;
			
			// The reaction is chosen by substring of the instance name. Chili uses the fire
			// effect, Bubble and RainbowCandy use the bubble effect with a 0.9-second delay, and
			// Coconut and Mushroom dance. Any other prop has no extra reaction.
			if (_currentGiftTran.name.Contains("Chili")) {
				_spriteWidget.PlaySpriteAnimation(AnimationTrigger.Gush);
				_spriteWidget.PlayAnimationSound(SpriteAnimationType.训练_喷东西, _currentTrainSprite.ID, false);
				float clipLength = _spriteWidget.GetAnimationLength(SpriteAnimationType.训练_喷东西);
				StartCor("TBPalyEffect", TBPalyEffect(_view.FireEffect, clipLength, 0.9f, "_com/audio/sound/sfxcgty01019.ogg"));
				yield return Coro.Wait(clipLength + 0.9f);
			} else if (_currentGiftTran.name.Contains("Bubble")) {
				_spriteWidget.PlaySpriteAnimation(AnimationTrigger.Gush);
				_spriteWidget.PlayAnimationSound(SpriteAnimationType.训练_喷东西, _currentTrainSprite.ID, false);
				float clipLength = _spriteWidget.GetAnimationLength(SpriteAnimationType.训练_喷东西);
				StartCor("TBPalyEffect", TBPalyEffect(_view.PaoPEffect, clipLength, 0.9f, "_com/audio/sound/sfxcgty01018.ogg"));
				yield return Coro.Wait(clipLength + 0.9f);
			} else if (_currentGiftTran.name.Contains("RainbowCandy")) {
				_spriteWidget.PlaySpriteAnimation(AnimationTrigger.Gush);
				_spriteWidget.PlayAnimationSound(SpriteAnimationType.训练_喷东西, _currentTrainSprite.ID, false);
				float clipLength = _spriteWidget.GetAnimationLength(SpriteAnimationType.训练_喷东西);
				StartCor("TBPalyEffect", TBPalyEffect(_view.PaoPEffect, clipLength, 0.9f, "_com/audio/sound/sfxcgty01018.ogg"));
				yield return Coro.Wait(clipLength + 0.9f);
			} else if (_currentGiftTran.name.Contains("Coconut")) {
				PlayHappyEffect();
				_spriteWidget.PlaySpriteAnimation(AnimationTrigger.Dance1);
				PlayDanceSound();
				float clipLength = _spriteWidget.GetAnimationLength(SpriteAnimationType.训练_跳舞1);
				yield return Coro.Wait(clipLength);
			} else if (_currentGiftTran.name.Contains("Mushroom")) {
				PlayHappyEffect();
				_spriteWidget.PlaySpriteAnimation(AnimationTrigger.Dance1);
				PlayDanceSound();
				float clipLength = _spriteWidget.GetAnimationLength(SpriteAnimationType.训练_跳舞1);
				yield return Coro.Wait(clipLength);
			}
			
			// Restores the start camera pose and the saved field of view over 1 second, reversing
			// the close-up.
			_view.MainCamera_Camera.transform.DOMove(_view.StartCamera_Transform.position, 1).SetLink(_view.MainCamera_Camera.gameObject);
			_view.MainCamera_Camera.transform.DORotate(_view.StartCamera_Transform.eulerAngles, 1).SetLink(_view.MainCamera_Camera.gameObject);
			adapter = _view.MainCamera_Camera.gameObject.GetComponent<CameraScreenAdapter>();
			if (adapter != null) {
				UnityEngine.Object.Destroy(adapter);
			}

			_view.MainCamera_Camera.DOFieldOfView(_size, 1).SetLink(_view.MainCamera_Camera.gameObject);
			_spriteWidget.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f).SetLink(_spriteWidget.gameObject);
			yield return Coro.Wait(0.2f);
			
			Vector3 pos2 = _view.RightPoint_Transform.position + new Vector3(6f, 0, 0);
			// The time is computed for a point 5 units past the right point, while the target is 6
			// units past it.
			float spriteMoveTime2 = Vector3.Magnitude(_view.RightPoint_Transform.position + new Vector3(5, 0, 0) - _view.SpriteParent_Transform.position) / _spiritMoveSpeed * 0.6f;
			_view.SpriteParent_Transform.DOMove(pos2, spriteMoveTime2).SetLink(_view.SpriteParent_Transform.gameObject);
			_spriteWidget.PlaySpriteAnimation(AnimationTrigger.Run);
			
			// Returns before the run ends, waiting 0.85 of the move time minus 1.5, floored at 0.
			// Example: a move time of 3 waits 2.55 - 1.5 = 1.05 seconds.
			yield return Coro.Wait(spriteMoveTime2 * 0.85f > 1.5f ? spriteMoveTime2 * 0.85f - 1.5f : 0);
		}

		/// <summary>
		/// Attaches an effect to the sprite's mouth after `beginTime`, plays it with optional audio
		/// for `time` seconds, then hides it and parents it back under `EffectParent`.
		/// </summary>
		private IEnumerator TBPalyEffect(GameObject effect, float time, float beginTime, string audioKey) {
			// Without a mouth transform the effect is skipped entirely.
			if (_spriteWidget.MouthTransform == null) {
				yield break;
			}
			if (beginTime != 0) {
				yield return Coro.Wait(beginTime);
			}
			effect.transform.SetParent(_spriteWidget.MouthTransform);
			effect.transform.localPosition = Vector3.zero;
			effect.transform.localEulerAngles = Vector3.zero;
			effect.transform.localScale = Vector3.one;
			if (audioKey != null) {
				Audio.Sound.PlayAsync(audioKey, Token);
			}
			EffectManager.PlayHolders(effect.name, effect);

			yield return Coro.Wait(time);
			EffectManager.HideHolders(effect.name, effect);
			effect.transform.SetParent(_view.EffectParent_Transform);
		}

		/// <summary>
		/// Fire-and-forget: plays the animation sound and one of three random dance clips. While
		/// that clip plays, the background music is faded to 20% of its current volume, then faded
		/// back.
		/// </summary>
		private async void PlayDanceSound() {
			_spriteWidget.PlayAnimationSound(SpriteAnimationType.训练_喷东西, _currentTrainSprite.ID, false);
			// The integer `Random.Range` excludes the upper bound, so this yields 0, 1 or 2.
			int randomValue = UnityEngine.Random.Range(0, 3);
			XPI.Aud.IAudioPlaybackInfo info;
			bool isCancel;
			if (randomValue == 0) {
				(isCancel, info) = await Audio.Sound.PlayAsync("spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01054_1.ogg", Token)
					.AsUniTask(true).SuppressCancellationThrow();
			} else if (randomValue == 1) {
				(isCancel, info) = await Audio.Sound.PlayAsync("spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01054_2.ogg", Token)
					.AsUniTask(true).SuppressCancellationThrow();
			} else {
				(isCancel, info) = await Audio.Sound.PlayAsync("spritetrainbridgecrossing.seg/audio/sound/sfxcgszb01054_3.ogg", Token)
					.AsUniTask(true).SuppressCancellationThrow();
			}

			// Returns without touching the music if the mediator was destroyed, the playback was
			// cancelled, or no playback info came back.
			if (Destroyed || info == null || isCancel)
				return;
			AudioSource bgmSource = Audio.Bgm.CurrentAudio.Source;
			float oldVolume = bgmSource.volume;
			bgmSource.DOFade(oldVolume * 0.2f, 0.3f).SetLink(bgmSource.gameObject).SetEase(Ease.Linear);
			// Waits the clip's length. If the token is cancelled during the wait, the method
			// returns before the fade back.
			isCancel = await UniTask.Delay(TimeSpan.FromSeconds(info.Length), cancellationToken: Token)
				.SuppressCancellationThrow();
			if (isCancel)
				return;
			bgmSource.DOFade(oldVolume, 0.3f).SetLink(bgmSource.gameObject).SetEase(Ease.Linear);
		}

		/// <summary>
		/// Adds prop loading to the base's extra loading; `_isLoadOtherDone` becomes true only
		/// after every prop has loaded.
		/// </summary>
		protected override void LoadOther() {
			base.LoadOther();
			LoadProp();
		}

		/// <summary>
		/// Keeps `QuestionCount - 1` props chosen at random, loads them one after another so
		/// `_gift` order matches the list, and then loads the cup last. Example: `QuestionCount` 4
		/// keeps 3 props and the cup, for 4 entries.
		/// </summary>
		private async void LoadProp() {
			var propPath = new List<string> {
				"spritetrainbridgecrossing.seg/prefab/prop/chili.prefab",
				"spritetrainbridgecrossing.seg/prefab/prop/bubble.prefab",
				"spritetrainbridgecrossing.seg/prefab/prop/rainbowcandy.prefab",
				"spritetrainbridgecrossing.seg/prefab/prop/coconut.prefab",
				"spritetrainbridgecrossing.seg/prefab/prop/mushroom.prefab",
				"spritetrainbridgecrossing.seg/prefab/prop/peach.prefab",
			};
			// Removal only happens when there are more paths than `QuestionCount - 1`; with more
			// questions than paths, all six are kept.
			while (propPath.Count > QuestionCount - 1) {
				propPath.RemoveAt(UnityEngine.Random.Range(0, propPath.Count - 1));
			}
			for (var i = 0; i < propPath.Count; i++) {
				await LoadPropChild(propPath[i]).SuppressCancellationThrow();
			}
			await LoadPropChild("spritetrainbridgecrossing.seg/prefab/prop/challengecup.prefab").SuppressCancellationThrow();
			_isLoadOtherDone = true;
		}
		
		private async UniTask LoadPropChild(string path) {
			var g = await AppCore.Res.LoadAsync<GameObject>(path, Token);
			// A failed load or a destroyed mediator adds nothing, which leaves `_gift` shorter
			// than the path list.
			if (Destroyed == false && g?.Result != null) {
				var gift = UnityEngine.Object.Instantiate(g.Result, _view.PropParent_Transform);
				gift.SetActive(false);
				_gift.Add(gift);
			}
		}
	}
}
