/*
 * Runs a writing interaction in which a sprite prologue leads into stroke writing and ends with a
 * reward show around a floating model. Init reads the current character and sets the proxy's
 * fixed-gift flag for it. It then starts one of two fire-and-forget loaders for the model, and
 * then the StartGame coroutine that moves the camera, scales the pot and opens the prologue. While
 * the child writes, PlayFeedback sends converted positions to MagicMgrWidget, and
 * PlayFinishFeedback runs EndShow, which reveals rewards, starts the bobbing loop and plays either
 * the terms clip with the card animation or a fixed voice line. The async loaders, EndShow,
 * StartFlow and Skip all share _currentModelBaseWidget, so each of them checks it for null or
 * replaces it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    ///     AB = writestep_magicliquid.seg/prefab/w_magicliquid.prefab
    /// </summary>
    public class W_MagicLiquidWidget : WriteInteractionBaseWidget
    {
        public const string AB = "writestep_magicliquid.seg/prefab/w_magicliquid.prefab";

        /// <summary>
        /// Vertical amplitude, in world units, of the bobbing loop built in StartFlow.
        /// </summary>
        private readonly float _flowDistance = 0.1f;

        /// <summary>
        /// Base step time of the bobbing loop: up for 1s, down twice the distance for 2s, up again
        /// for 1s, so one cycle takes 4s and ends where it began.
        /// </summary>
        private readonly float _halfDuration = 1f;
        private string _character;

        /// <summary>
        /// Model widget for the current gift; each loader disposes the previous one before storing
        /// a new one.
        /// </summary>
        private MagicLiquidModelBaseWidget _currentModelBaseWidget;

        private Tween _flowTween;

        /// <summary>
        /// Coroutine handles are kept so a repeated Init, PlayFinishFeedback or Skip can remove the
        /// running coroutine first.
        /// </summary>
        private ILRSCoroutine.CoroutineID _startGameCor;
        private ILRSCoroutine.CoroutineID _endCor;
        /// <summary>
        /// Filled only by GetGiftModel, so it stays null on the fixed-gift path or if that load did
        /// not finish; EndShow then falls back to a 1.5s wait.
        /// </summary>
        private AudioClip _termsAudioClip;

        private W_MagicLiquidProxy MagicLiquidProxy => AppCore.Facade.GetProxy<W_MagicLiquidProxy>("W_MagicLiquidProxy");

        protected override List<string> GetAllAudioClip()
        {
            // Collects every sound and voice key of this segment into one list.
            List<string> audioKeys = new();
            audioKeys.AddRange(R.CharacterLearning.CharacterLearning.WriteStep.writestep_magicliquid_seg.audio.sound.all);
            audioKeys.AddRange(R.CharacterLearning.CharacterLearning.WriteStep.writestep_magicliquid_seg.audio.voice.all);
            return audioKeys;
        }

        protected override void SetGameParameter()
        {
            _wType = WritingInteractionType.MagicLiquid;
            // The same key is used by LoadSprites when it stores the loaded prefab.
            _spriteNameList.Add("太一");
        }

        protected override async UniTask LoadSprites()
        {
            _spriteLoadedPreDic = new Dictionary<string, GameObject>();
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(
                R.CharacterLearning.CharacterLearning.WriteStep.writestep_magicliquid_seg.prefab.taiyi_prefab, Token).AsUniTask();
            // If the widget was disposed during the load or nothing came back, the dictionary is
            // left empty.
            if (IsDisposed || res == null || null == res.Result)
            {
                return;
            }

            _spriteLoadedPreDic.TryAdd("太一", res.Result);
        }

        protected override void AddOpenAndEndingAudioKeys()
        {
            _openAudioKeys = new string[2];
            _openAudioKeys[0] = R.CharacterLearning.CharacterLearning.WriteStep.writestep_magicliquid_seg.audio.voice.vxzty2201_ogg;
            _openAudioKeys[1] = R.CharacterLearning.CharacterLearning.WriteStep.writestep_magicliquid_seg.audio.voice.vxzty2202_ogg;
            _endingAudioKeys = new string[1];
            // A fixed gift has no ending sentence, so the slot holds null; _character and the flag
            // are set in Init before base.Init, so they are ready if the base class calls this
            // during its init.
            _endingAudioKeys[0] = MagicLiquidProxy.IsFixedGift ? null : WriteStepProxy.SentenceAudio(_character);
        }

        public override async UniTask Init(int strokeCount, Action finish)
        {
            _character = WriteStepProxy.CurCharacter;
            // Must run before base.Init and the branch below, which both read IsFixedGift.
            MagicLiquidProxy.SetIsFixedCommonGift(_character);
            await base.Init(strokeCount, finish);
            // base.Init is awaited, so the widget may have been disposed or hidden in the
            // meantime.
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }

            // The pot is set up for the total stroke count of the character.
            MagicMgrWidget.InitPot(_totalStrokeCount, EffectPlayer);
            SetSpriteAnimator("Idle");
            if (MagicLiquidProxy.IsFixedGift)
            {
                // Async void and not awaited: StartGame begins at once, and the model may arrive
                // later than the rest of the show.
                GetFixedGiftModel();
            }
            else
            {
                GetGiftModel();
            }

            // Removes a coroutine left by an earlier Init so two StartGame runs never overlap.
            if (null != _startGameCor)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }

            _startGameCor = ChineseCharacterUtility.StartCor(RefSObject, StartGame());
        }

        private async void GetFixedGiftModel()
        {
            // Cancellation is suppressed rather than thrown; the state check below decides whether
            // to go on.
            await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }

            (bool, GameObject) fq = await MagicLiquidProxy.GetFixedModel().SuppressCancellationThrow();
            GameObject go = fq.Item2;
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }

            // The model is parented under the manager's change object, and the widget is attached
            // to the new instance.
            GameObject m = UnityEngine.Object.Instantiate(go, MagicMgrWidget.ChangeObjParent.transform);
            if (null != _currentModelBaseWidget)
            {
                _currentModelBaseWidget.Dispose(true);
                _currentModelBaseWidget = null;
            }

            _currentModelBaseWidget = AddWidget<MagicLiquidModelBaseWidget>(m.transform);
            _currentModelBaseWidget.Init(_character);
        }

        private async void GetGiftModel()
        {
            await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }

            // The cards window is opened only if it is not already showing; after awaiting it,
            // only disposal is checked.
            if (!AppCore.UI.IsShowing(UIs.WndCharacterCards))
            {
                await AppCore.UI.ShowAsync(UIs.WndCharacterCards);
                if (IsDisposed)
                {
                    return;
                }
            }

            // Rebuilds the cards for this character in the writing state before the audio and
            // model loads.
            AppCore.Facade.SendNotification(WriteStepCmds.REINIT_CARDS, _character, LearningState.写);
            (bool, AudioClip) gq = await WriteStepProxy.GetEndShowAudioName(_character).SuppressCancellationThrow();
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }

            (bool, AudioClip) yq = await WriteStepProxy.GetTermAudioName(_character).SuppressCancellationThrow();
            AudioClip t2 = yq.Item2;
            // Stored before the disposal check, so the field is set even if this method returns
            // just after.
            _termsAudioClip = t2;
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }

            (bool, GameObject) rq = await WriteStepProxy.GetCharacterModel(_character).SuppressCancellationThrow();
            GameObject go = rq.Item2;
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }

            GameObject m = UnityEngine.Object.Instantiate(go, MagicMgrWidget.ChangeObjParent.transform);
            if (null != _currentModelBaseWidget)
            {
                _currentModelBaseWidget.Dispose(true);
                _currentModelBaseWidget = null;
            }

            _currentModelBaseWidget = AddWidget<MagicLiquidModelBaseWidget>(m.transform);
            _currentModelBaseWidget.Init(_character);
        }

        private IEnumerator StartGame()
        {
            // Camera move and progress bar hide are sent first; the 0.3s waits below let the
            // camera settle before the pot scales in and then the write UI appears.
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, CameraPoint.transform);
            AppCore.Facade.SendNotification(CharacterLearningCmds.HIDE_CHARACTER_PROGRESS_BAR);
            yield return Coro.Wait(0.3f);
            Tween tweener = MagicMgrWidget.MagicPot.transform.DOScale(1f, 0.3f).SetLink(MagicMgrWidget.MagicPot);
            AppCore.Facade.SendNotification(SceneCameraCmds.ENABLE_UP_UI_CAMERA);
            ScaleShowSprite();
            yield return Coro.Wait(0.3f);
            ShowAndSetReadyToWriteUI();
            bool isFirstWriteStepMagicLiquid = WriteStepProxy.StorageGuideDataProxy.IsFirstWriteStepMagicLiquid;
            // The first-time flag read here is set to true in EndShow, so later runs pass true.
            ChineseCharacterUtility.StartCor(RefSObject, PlayOpenPrologueToWrite(isFirstWriteStepMagicLiquid));
        }

        protected override float PlayOpenPrologue()
        {
            // Switches the sprite to talking, then returns the prologue duration given by the base
            // class.
            SetSpriteAnimator("Speak");
            return base.PlayOpenPrologue();
        }

        public override void StopOpenPrologue()
        {
            // Without an opening audio key there is nothing to stop, and the animator keeps its
            // current state.
            if (string.IsNullOrEmpty(_openKeyAudioName))
            {
                return;
            }

            base.StopOpenPrologue();
            SetSpriteAnimator("Idle");
        }

        /// <summary>
        /// Turns the sprite 0.3s, then flies it along a curve for 0.8s while shrinking it to 65%;
        /// the brush effect plays at 0.7s and the sprite is hidden at 0.8s, then moved and rescaled
        /// while hidden before writing is enabled.
        /// </summary>
        protected override IEnumerator SpriteFlyToWritePanel()
        {
            Transform spriteTf = _spritePrefab.transform;
            Vector3 spriteScale = spriteTf.localScale;
            ChangeSpritePrefabLayer(13);
            Vector3[] wps = new Vector3[3];
            wps[0] = spriteTf.position;
            wps[2] = _spriteChangeToPenPos - Vector3.up * 0.3f;
            // The middle path point is the halfway point lifted by one unit: from (0,0,0) to
            // (2,-0.3,0) it is (1,0.85,0).
            wps[1] = (wps[2] - wps[0]) / 2 + wps[0] + Vector3.up;
            Tween t = spriteTf.DOLocalRotate(new Vector3(0f, -45f, 0f), 0.3f).SetLink(_spritePrefab);
            yield return Coro.Wait(0.3f);
            t = spriteTf.DOPath(wps, 0.8f, PathType.CatmullRom).SetLink(_spritePrefab);
            t = spriteTf.DOScale(spriteScale * 0.65f, 0.8f).SetLink(_spritePrefab);
            SetSpriteAnimator("Idle");
            yield return Coro.Wait(0.7f);
            PlaySpriteChangeEffect(ChangeBrushEffect, spriteTf);
            yield return Coro.Wait(0.1f);
            SetSpriteAnimator("Idle");
            _spritePrefab.SetActive(false);
            if (null != _wordTf)
            {
                // Kills leftover tweens so they cannot move the sprite away from the spot set
                // next.
                spriteTf.DOKill();
                Vector3 worldToScreenPoint = _uiCamera.WorldToScreenPoint(_wordTf.position);
                // Projects the word position through the UI camera to screen, back to world, then
                // offsets it 1 unit left and 0.12 down.
                spriteTf.position = UIPosToWorldPos(worldToScreenPoint) - new Vector3(1f, 0.12f, 0f);
            }

            // Restores a fixed pose and the scale saved before the flight, so the sprite reappears
            // at full size in EndShow.
            spriteTf.localEulerAngles = new Vector3(-8f, 5f, 0f);
            spriteTf.localScale = spriteScale;
            yield return Coro.Wait(0.1f);
            AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
            AppCore.Facade.SendNotification(WriteStepCmds.SET_CAN_WRITE_CHARACTER);
        }

        /// <summary>
        /// Clears all three animator bools first so only the requested one is true.
        /// </summary>
        private void SetSpriteAnimator(string animName)
        {
            ResetAnim();
            _spriteAnimator.SetBool(animName, true);
        }

        private void ResetAnim()
        {
            _spriteAnimator.SetBool("Speak", false);
            _spriteAnimator.SetBool("Idle", false);
            _spriteAnimator.SetBool("Happy1", false);
        }

        public override void PlayFeedback(Vector3 pos, Vector3 rot, Action cb,
            Action finish)
        {
            // The stroke position arrives in UI-camera space and is turned into world space before
            // the pot manager's fly effect is given it.
            Vector3 worldToScreenPoint = _uiCamera.WorldToScreenPoint(pos);
            pos = UIPosToWorldPos(worldToScreenPoint);
            MagicMgrWidget.FlyMethod(pos, cb, finish);
        }

        public override void PlayFinishFeedback(Action finish)
        {
            base.PlayFinishFeedback(finish);
            if (null != _endCor)
            {
                ChineseCharacterUtility.RemoveCor(_endCor);
            }

            // The base feedback runs first; any earlier end coroutine is removed before EndShow
            // starts.
            _endCor = ChineseCharacterUtility.StartCor(RefSObject, EndShow(finish));
        }

        private IEnumerator EndShow(Action finish)
        {
            // Marks the first run as done; StartGame reads this flag in later runs.
            WriteStepProxy.StorageGuideDataProxy.IsFirstWriteStepMagicLiquid = true;
            _saveWordPicture?.Invoke();
            AppCore.Facade.SendNotification(WriteStepCmds.IS_DIRECT_SHOW_COMMON_WRITE_UI, false);
            PlaySpriteChangeEffect(ChangeEffect, _spritePrefab.transform);
            yield return Coro.Wait(0.1f);
            _spritePrefab.transform.localScale = _spriteScale;
            _spritePrefab.SetActive(true);
            SetSpriteAnimator("Idle");
            yield return Coro.Wait(0.5f);
            // Returns the sprite to layer 0 after SpriteFlyToWritePanel moved it to layer 13.
            ChangeSpritePrefabLayer(0);
            // The gift model is loaded asynchronously. If that load failed or has not finished,
            // this field is null, and the show goes on without the model and its card.
            _currentModelBaseWidget?.AppearRewards();
            yield return Coro.Wait(0.5f);
            // StartFlow reads the model transform, so it only runs once the model exists.
            if (null != _currentModelBaseWidget)
            {
                StartFlow();
            }

            if (!MagicLiquidProxy.IsFixedGift)
            {
                if (null != _currentModelBaseWidget)
                {
                    // Projects the card anchor through the main camera to screen, then through the
                    // UI camera back to world, where the cards UI lives.
                    Vector3 worldToScreenPoint = _mainCamera.WorldToScreenPoint(_currentModelBaseWidget.CardsPos.transform.position);
                    Vector3 uiP = AppCore.UI.UICamera.ScreenToWorldPoint(worldToScreenPoint);
                    AppCore.Facade.SendNotification(WriteStepCmds.SHOW_CARDS, uiP);
                    yield return Coro.Wait(0.3f);
                }

                SetSpriteAnimator("Speak");
                // Default wait when the terms clip is missing: the cards animate for 1.5s and the
                // sprite talks for as long.
                float t = 1.5f;
                if (null == _termsAudioClip)
                {
                    Log.Error("音频为空");
                }
                else
                {
                    t = Audio.Voice.Play(_termsAudioClip.name, _termsAudioClip).Length;
                }

                // Cards read and scale over the same time as the voice clip, so both end together
                // before the sprite goes idle.
                AppCore.Facade.SendNotification(WriteStepCmds.READ_AND_SCALE_CARDS, t);
                yield return Coro.Wait(t);
                SetSpriteAnimator("Idle");
            }
            else
            {
                SetSpriteAnimator("Speak");
                // The fixed-gift path plays a shared voice line and waits its length.
                float t = Audio.Voice.Play(R.CharacterLearning.CharacterLearning.WriteStep.writestep_seg.audio.voice.vxzty0803_ogg).Length;
                yield return Coro.Wait(t);
                SetSpriteAnimator("Idle");
            }

            yield return Coro.Wait(0.5f);
            finish?.Invoke();
        }

        public override void PlayHappy()
        {
            ShowFinalEffect();
            SetSpriteAnimator("Speak");
        }

        public override void SpeakSentenceOver()
        {
            SetSpriteAnimator("Idle");
        }

        public void StartFlow()
        {
            // Kills any earlier loop so repeated calls do not stack offsets; DOBlendableMoveBy
            // lets the loop add to other moves on the same transform.
            Transform cauldron = _currentModelBaseWidget.transform;
            _flowTween?.Kill();
            _flowTween = DOTween.Sequence().Append(cauldron.DOBlendableMoveBy(Vector3.up * _flowDistance, _halfDuration)
                .SetEase(Ease.InOutSine)).Append(cauldron
                .DOBlendableMoveBy(Vector3.up * -2 * _flowDistance, 2 * _halfDuration).SetEase(Ease.InOutSine)).Append(
                cauldron.DOBlendableMoveBy(Vector3.up * _flowDistance, _halfDuration).SetEase(Ease.InOutSine)).SetLoops(-1)
                .SetAutoKill().SetLink(cauldron.gameObject);
        }

        public override void Skip()
        {
            // Coroutines are stopped before the model is disposed so neither can touch the model
            // afterwards.
            if (null != _endCor)
            {
                ChineseCharacterUtility.RemoveCor(_endCor);
            }

            if (null != _startGameCor)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }

            if (null != _currentModelBaseWidget)
            {
                _currentModelBaseWidget.Dispose(true);
                _currentModelBaseWidget = null;
            }

            // Hides the pooled holders of both effects so none stay on screen after the skip.
            EffectManager.HideHolders(ChangeEffect.name, ChangeEffect);
            EffectManager.HideHolders(ChangeBrushEffect.name, ChangeBrushEffect);
            MagicMgrWidget?.CompleteGame();
            // Cards are reset before base.Skip, and their window is closed last.
            AppCore.Facade.SendNotification(WriteStepCmds.STOP_AND_RESET_CARDS);
            base.Skip();
            AppCore.UI.Close(UIs.WndCharacterCards);
        }

        public GameObject MagicLiquidMgr { get; private set; }

        public MagicLiquidMgrWidget MagicMgrWidget { get; private set; }

        public GameObject ChangeBrushEffect { get; private set; }

        public GameObject ChangeEffect { get; private set; }

        protected W_MagicLiquidWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds child objects by path under this transform; the manager widget depends on
        /// MagicLiquidMgr being found first.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            MagicLiquidMgr = BaseView.FindObject("MagicLiquidMgr", transform);
            MagicMgrWidget = AddWidget<MagicLiquidMgrWidget>(MagicLiquidMgr.transform);
            ChangeBrushEffect = BaseView.FindObject("MagicLiquidMgr/变笔刷特效", transform);
            ChangeEffect = BaseView.FindObject("MagicLiquidMgr/变身特效", transform);
        }
    }
}
