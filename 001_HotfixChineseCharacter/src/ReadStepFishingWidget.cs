/*
 * Runs a fishing-themed read-along scene in a character-learning step. InitFinder locates the
 * character, sprite, backdrop and card anchor in the prefab, Init reads animators from them, and
 * PlayStart plays an intro with voice lines. After a good reading, AfterHidePanel starts a fishing
 * sequence that ends either in a character card, driven through UI notifications, or in a feedback
 * prop with its own effect and sound. Each async step stops when cancelled or when the widget is
 * gone, and both endings finish in WaitHideCharacterSprite. Stop, Skip and OnDispose remove
 * running coroutines and tell the card UI to reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using App.Main.Effects;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class ReadStepFishingWidget : ReadInteractionBase 
    {
        /// <summary>
        /// Handle for the intro coroutine started in PlayStart; kept so Stop, Skip and OnDispose
        /// can remove it.
        /// </summary>
        private ILRSCoroutine.CoroutineID _cor;
        /// <summary>
        /// Handle for the success coroutine started in AfterHidePanel; a new call removes the old
        /// one first, so only one runs at a time.
        /// </summary>
        private ILRSCoroutine.CoroutineID _successCor;
        private ILRSCoroutine.CoroutineID _failCor;
        /// <summary>
        /// Face, body and tool animators always receive the same trigger through
        /// PlayDuobaoAndToolAnim, which keeps the three layers of the character in step.
        /// </summary>
        private Animator _faceAnimator;
        private Animator _bodyAnimator;
        private Animator _toolAnimator;
        private Animator _spriteAnimator;
        
        /// <summary>
        /// Animator on the first child of BackModel; StartCor enables it only on the intro branch
        /// taken while the stored guide flag is false.
        /// </summary>
        private Animator _backModelAnimator;
        /// <summary>
        /// These objects are set by InitFinder and must exist before Init runs, because Init
        /// searches inside Character, Sprite and BackModel.
        /// </summary>
        public GameObject FarCameraPoint { get; private set; }
        public GameObject PhotoCard { get; private set; }
        public GameObject Character { get; private set; }
        public GameObject Sprite { get; private set; }
    
        public GameObject BackModel { get; private set; }
        
        /// <summary>
        /// Supplies the current character, the reading index and the asset paths for cards,
        /// feedback props and term audio.
        /// </summary>
        private ReadStepProxy _readStepProxy;
        
        public const string AB = "readstepfishing.seg/prefab/readstepfishing.prefab";
        
        /// <summary>
        /// Keys are matched as substrings of a spawned prop's name by PlayPropSound; each value is
        /// the sound asset played for a match.
        /// </summary>
        private static readonly Dictionary<string, string> _propSoundMap = new Dictionary<string, string>
        {
            { "玩具车", "readstepfishing.seg/audio/sound/sfxcgdu50.ogg" },
            { "鲸鱼", "readstepfishing.seg/audio/sound/sfxcgdu51.ogg" },
            { "鸭子", "readstepfishing.seg/audio/sound/sfxcgdu52.ogg" }
        };
    
        #region 外部接口
        /// <summary>
        /// Reads the animators from objects InitFinder already found, then sets the base-class
        /// tail-effect fields: one shared tail effect, no tail feedback, a 0.9 s move, and a fixed
        /// offset for the last point.
        /// </summary>
        public override void Init(GameObject[] gotoShowSpriteEffectObjs = null)
        {
            base.Init(gotoShowSpriteEffectObjs);
            // The shadow stays hidden until StartCor turns it on at the start of the intro.
            _shadow.gameObject.SetActive(false);
            _bodyAnimator = BaseView
                .FindObject("汉字@新多宝_日常服_NOani_0", Character.transform)
                .GetComponent<Animator>();
            _faceAnimator = BaseView
                .FindObject("汉字@新多宝_NOani_0", Character.transform)
                .GetComponent<Animator>();
            _toolAnimator = BaseView
                .FindObject("汉字@跟读钓鱼_多宝钓鱼竿_NOani_0", Character.transform)
                .GetComponent<Animator>();
            _spriteAnimator = BaseView
                .FindObject("太一_NOani_0", Sprite.transform)
                .GetComponent<Animator>();
            // Takes the animator from the first child only, so the BackModel prefab must keep its
            // animated model at child index 0.
            _backModelAnimator = BackModel.transform.GetChild(0).GetComponent<Animator>();
            _readStepProxy  = AppCore.Facade.GetProxy<ReadStepProxy>("ReadStepProxy");
            
            singleCommonTailEffect = true;
            splitPoint = new int[1];
            isNeedTailFeedBack = false;
            _tailMoveTime = 0.9f;
            _tailEffectLastPointOffset = new Vector3(0.7f, 1f, 0);
        }

        public override void PlayStart(Action cb)
        {
            base.PlayStart(cb);
            // The handle is stored so Stop, Skip and OnDispose can remove the intro while it is
            // still running.
            _cor = ChineseCharacterUtility.StartCor(RefSObject, StartCor(cb));
        }

        private IEnumerator StartCor(Action callBack)
        {
            // Character and sprite pop up to 1.4 over 0.3 s; WaitHideCharacterSprite later scales
            // them back to 0.
            Character.transform.DOScale(1.4f, 0.3f).SetEase(Ease.OutBack).SetLink(Character);
            Sprite.transform.DOScale(1.4f, 0.3f).SetEase(Ease.OutBack).SetLink(Sprite);
            var info = Audio.Sound.Play("readstep.seg/audio/sound/sfxcgty01041.ogg", false);
            _soundList.Add(info);
            
            // Raises the backdrop to y 0.042, the same height InitFinder uses as the end position
            // for every page item.
            BackModel.transform.DOMoveY(0.042f, 0.3f).SetEase(Ease.OutBack).SetLink(BackModel);
            _shadow.gameObject.SetActive(true);
            yield return Coro.Wait(0.5f);

            PlayDuobaoAndToolAnim("talk");

            float talkLength = 0;
            // While the stored flag is false, the sprite searches, the backdrop animator starts
            // and the intro voice plays. The flag is then set, so later runs take the else branch
            // and pick a voice by ReadCharacterIndex: an index of 0 or below gets one line, and
            // any higher index gets the other.
            if (!AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").IsFirstReadStepFishing)
            {
                _spriteAnimator.SetTrigger("search");
                info = Audio.Sound.Play("readstepfishing.seg/audio/sound/sfxcgdu038.ogg", false);
                _soundList.Add(info);
                
                _backModelAnimator.enabled = true;

                talkLength = Audio.Voice.Play("readstepfishing.seg/audio/voice/vxzty1901.ogg", false).Length;
                AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").IsFirstReadStepFishing = true;
            }
            else
            {
                if (_readStepProxy.ReadCharacterIndex <= 0)
                {
                    talkLength = Audio.Voice.Play("readstepfishing.seg/audio/voice/vxzty1905.ogg", false).Length;
                }
                else
                {
                    talkLength = Audio.Voice.Play("readstep.seg/audio/voice/vxzty1504.ogg", false).Length;

                }
            }

            // 8.6 s is the point where the sprite is sent back to idle. For a 5 s voice, the code
            // waits 5 s and idles only the character. For a 10 s voice, it waits 8.6 s, idles the
            // sprite, waits the remaining 1.4 s, then idles the character.
            if (talkLength < 8.6f)
            {
                yield return Coro.Wait(talkLength);
                PlayDuobaoAndToolAnim("idle");
            }
            else
            {
                yield return Coro.Wait(8.6f);
                _spriteAnimator.SetTrigger("idle");
                yield return Coro.Wait(talkLength - 8.6f);
                PlayDuobaoAndToolAnim("idle");
            }
            
            // The callback fires only after the voice and animations finish, so the caller's next
            // step waits for the whole intro.
            callBack?.Invoke();
        }
        
        public void PlayDuobaoAndToolAnim(string anim)
        {
            _faceAnimator.SetTrigger(anim);
            _bodyAnimator.SetTrigger(anim);
            _toolAnimator.SetTrigger(anim);
        }
        
        /// <summary>
        /// Starts the success sequence and returns a duration at once: 11.5 s when a card will be
        /// shown (isFillFeedbackProp true), otherwise 11 s.
        /// </summary>
        public override float AfterHidePanel()
        {
            float time = 11.5f;
            if(_successCor != null)
                ChineseCharacterUtility.RemoveCor(_successCor);
            if (!isFillFeedbackProp)
            {
                 time = 11f;
            }
            _successCor = ChineseCharacterUtility.StartCor(RefSObject, SuccessShowAction());

            return time;
        }
        
        /// <summary>
        /// Timeline: energy effect, then 0.5 s to the fishing sound and animation, then 1.5 s to
        /// the splash effect and search, then 2.8 s to happy, then 1 s to the reward. The reward
        /// starts 5.8 s in and is either a card or a feedback prop.
        /// </summary>
        private IEnumerator SuccessShowAction()
        {
            EffectPlayer.Play("能量注入反馈特效");

            yield return Coro.Wait(0.5f);
            var info = Audio.Sound.Play("readstepfishing.seg/audio/sound/sfxcgdu041.ogg", false);
            _soundList.Add(info);
            
            PlayDuobaoAndToolAnim("fishing");
            yield return Coro.Wait(1.5f);

            EffectPlayer.Play("鱼线寻找水花特效");
            info = Audio.Sound.Play("readstepfishing.seg/audio/sound/sfxcgdu043.ogg", false);
            _soundList.Add(info);
            PlayDuobaoAndToolAnim("search");
            
            yield return Coro.Wait(2.8f);
            
            PlayDuobaoAndToolAnim("happy");
            yield return Coro.Wait(1f);

            string path = string.Empty;

            if (isFillFeedbackProp)
            {
                path = _readStepProxy.GetCharacterModel();
                ShowCardOut(path);
            }
            else
            {
                path = _readStepProxy.GetFeedbackPathByType();
                ShowFeedbackProp(path).Forget();
            }
        }
        
        /// <summary>
        /// Captures _cardShowId at entry and calls IsCardShowOver with that id after every await.
        /// The sequence is abandoned as soon as that check reports true, so a stopped or superseded
        /// show never goes on touching the prop or cards.
        /// </summary>
        private async void ShowCardOut(string path)
        {
            int showId = _cardShowId;
            var propRes = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            if (IsCardShowOver(showId))
                return;
            GameObject prop = UnityEngine.Object.Instantiate(propRes.Result );
            prop.transform.SetParent(PhotoCard.transform);
            prop.transform.localPosition = Vector3.zero;
            prop.transform.localEulerAngles = Vector3.zero;
            // Starts at scale 0 under PhotoCard and tweens to 1.2 over 0.3 s; SetLink ties the
            // tween to the prop's lifetime.
            prop.transform.localScale = Vector3.zero;
            prop.transform.DOScale(1.2f, 0.3f).SetEase(Ease.OutSine).SetLink(prop);
            await AppCore.UI.ShowAsync(UIs.WndCharacterCards);
            if (IsCardShowOver(showId))
                return;
            // SuppressCancellationThrow turns cancellation of Token into a normal return, and the
            // IsCardShowOver check that follows ends the method.
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), ignoreTimeScale:false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (IsCardShowOver(showId))
                return;

            // The card UI is reinitialised for the current character in the reading state before
            // it is told to show.
            AppCore.Facade.SendNotification(
                "writestepcmds_reinit_cards", _readStepProxy.Character, LearningState.读);
            
            // Projects a point 2 units above the prop through the scene camera to screen space,
            // then back through the UI camera, so the cards appear over the prop on the UI canvas.
            Vector3 worldPointOnCanvas = 
                AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera
                    .WorldToScreenPoint(prop.transform.position + new Vector3(0, 2, 0));
            var worldPointOnCanvasTo2D = AppCore.UI.UICamera.ScreenToWorldPoint(worldPointOnCanvas);

            AppCore.Facade.SendNotification(
                "writestepcmds_show_cards", worldPointOnCanvasTo2D);

            var termAudio  = await AppCore.Res.LoadAsync<AudioClip>(
                _readStepProxy.GetTermAudioName(), Token);
            if (IsCardShowOver(showId))
                return;

            await UniTask.Delay(TimeSpan.FromSeconds(0.2f), ignoreTimeScale:false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (IsCardShowOver(showId))
                return;
            
            // The term voice length drives both the card read-and-scale notification and the
            // following delay, so the cards and the wait stay matched to the clip.
            float talkLength = Audio.Voice.Play(termAudio.Result.name, termAudio.Result).Length;
            
            AppCore.Facade.SendNotification(
                "writestepcmds_read_and_scale_cards", talkLength);
            
            await UniTask.Delay(TimeSpan.FromSeconds(talkLength), ignoreTimeScale:false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (IsCardShowOver(showId))
                return;

            _spriteAnimator.SetTrigger("happy");
            
            var information = Audio.Sound.Play("readstepfishing.seg/audio/sound/sfxcgdu045.ogg", false);
            _soundList.Add(information);
            information = Audio.Sound.Play("readstepfishing.seg/audio/sound/sfxcgdu046.ogg", false);
            _soundList.Add(information);
            
            // Fire-and-forget: the hide sequence runs on its own after the card reward.
            WaitHideCharacterSprite().Forget();
        }
        
        /// <summary>
        /// Feedback-prop ending. After each await it checks IsDisposed and gameObject rather than a
        /// show id, so it stops once the widget is disposed or its object is gone.
        /// </summary>
        private async UniTaskVoid ShowFeedbackProp(string path)
        {
            var propRes = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            if (IsDisposed || null == gameObject) 
                return;
            
            GameObject prop = UnityEngine.Object.Instantiate(propRes.Result );
            prop.transform.SetParent(PhotoCard.transform);
            prop.transform.localPosition = Vector3.zero;
            prop.transform.localEulerAngles = Vector3.zero;
            prop.transform.localScale = Vector3.zero;
            prop.transform.DOScale(1.2f, 0.3f).SetEase(Ease.OutSine).SetLink(prop);
            
            await UniTask.DelaySeconds(0.4f, ignoreTimeScale:false, PlayerLoopTiming.Update, Token)
                .SuppressCancellationThrow();
            if (IsDisposed || null == gameObject)
                return;
            // Stops the fishing sound that SuccessShowAction started, if it is still tracked.
            Audio.Sound.GetInfo("readstepfishing.seg/audio/sound/sfxcgdu041.ogg")?.Stop(false, true);
            
            var effectPlayer = prop.transform.Find("EffectPlayer");
            var effectName = string.Empty;
            // Both name checks run in turn, so a name containing both keys gets the second effect.
            if (prop.transform.name.Contains("喷水"))
            {
                effectName = "喷水特效";
            }
            if (prop.transform.name.Contains("泡泡浴"))
            {
                effectName = "泡泡浴特效";
            }
            if (effectPlayer != null)
            {
                effectPlayer.GetComponent<EffectPlayer>()?.Play(effectName);
            }
            
            // Waits 1.7 s when a mapped prop sound played, otherwise 1 s, before the sprite
            // cheers.
            await UniTask.DelaySeconds(PlayPropSound(prop.transform) ? 1.7f : 1f, ignoreTimeScale: false, PlayerLoopTiming.Update, Token)
                .SuppressCancellationThrow();
            if (IsDisposed || null == gameObject)
                return;
            
            _spriteAnimator.SetTrigger("happy");
            Audio.Voice.Play("readstep.seg/audio/voice/vxzty1304.ogg", false);
            
            WaitHideCharacterSprite().Forget();
        }
        
        
        /// <summary>
        /// Holds the happy pose for 3 s, returns every animator to idle, and after 1 s more shrinks
        /// the character and sprite to 0 over 0.2 s.
        /// </summary>
        private async UniTaskVoid WaitHideCharacterSprite()
        {
            await UniTask.DelaySeconds(3f, ignoreTimeScale: false, PlayerLoopTiming.Update, Token)
                .SuppressCancellationThrow();
            if (IsDisposed || null == gameObject)
                return;
            _spriteAnimator.SetTrigger("idle");
            PlayDuobaoAndToolAnim("idle");
            await UniTask.DelaySeconds(1f, ignoreTimeScale: false, PlayerLoopTiming.Update, Token)
                .SuppressCancellationThrow();
            if (IsDisposed || null == gameObject)
                return;
            Character.transform.DOScale(0, 0.2f).SetLink(Character);
            Sprite.transform.DOScale(0, 0.2f).SetLink(Sprite);
            
        }

        /// <summary>
        /// Plays the sound for the first map key found in the prop's name and returns true; returns
        /// false when no key matches.
        /// </summary>
        private bool PlayPropSound(Transform tr)
        {
            foreach (var kvp in _propSoundMap)
            {
                if (tr.name.Contains(kvp.Key))
                {
                    _soundList.Add(Audio.Sound.Play(kvp.Value, false));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Plays the sad reaction at once and tells the caller to allow 2 s for it.
        /// </summary>
        public override float PlayBadFeedback()
        {
            FailActionShow();
            return 2f;
        }

        private void FailActionShow()
        {
            PlayDuobaoAndToolAnim("sad");
            _spriteAnimator.SetTrigger("sad");
            Audio.Voice.Play("readstepfishing.seg/audio/voice/vxzty1904.ogg", false);
            var info = Audio.Sound.Play("readstep.seg/audio/sound/sfxcgdu014.ogg", false);
            _soundList.Add(info);
            info = Audio.Sound.Play("readstep.seg/audio/sound/sfxcgdu015.ogg", false);
            _soundList.Add(info);
        }
        
        /// <summary>
        /// Removes whichever coroutines are held, then has the card UI stop and reset, so a
        /// half-run card sequence does not stay on screen.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            if (_cor != null)
                ChineseCharacterUtility.RemoveCor(_cor);
            if(_successCor != null)
                ChineseCharacterUtility.RemoveCor(_successCor);
            if(_failCor != null)
                ChineseCharacterUtility.RemoveCor(_failCor);
            AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
        }

        /// <summary>
        /// Ends the intro and success coroutines and resets the cards, as Stop does.
        /// </summary>
        public override void Skip()
        {
            base.Skip();
            if (_cor != null)
                ChineseCharacterUtility.RemoveCor(_cor);
            if(_successCor != null)
                ChineseCharacterUtility.RemoveCor(_successCor);
            AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_cor != null)
                ChineseCharacterUtility.RemoveCor(_cor);
            if(_successCor != null)
                ChineseCharacterUtility.RemoveCor(_successCor);
            if(_failCor != null)
                ChineseCharacterUtility.RemoveCor(_failCor);
            AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
        }

        #endregion
        
        protected ReadStepFishingWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Locates the scene objects by name under this widget's transform; a name missing from the
        /// prefab leaves the related property unset and breaks Init.
        /// </summary>
        protected override void InitFinder()
        { 
            base.InitFinder();
            FarCameraPoint = BaseView.FindObject("远机位", transform);
            PhotoCard = BaseView.FindObject("PhotoCard", transform);
            Character = BaseView.FindObject("Character", transform);
            Sprite = BaseView.FindObject("Sprite", transform);
            BackModel = BaseView.FindObject("BackModel", transform);

            // The tail effect path takes the first five children of the "path" object in order, so
            // that object needs at least five children.
            tailEffectMovePath = new Transform[5];
            for (int i = 0; i < 5; i++)
            {
                tailEffectMovePath[i] = BaseView.FindObject("path", (transform)).transform.GetChild(i);
            }
            
            pageItem = BaseView.FindObject("书页内容", transform);
            // Adds one entry per child of the page item, each centred and shown by a move from the
            // origin up to y 0.042.
            infoDic = new Dictionary<int, PageItemInfo>();
            for (var i = 0; i < pageItem.transform.childCount; i++)
            {
                infoDic.Add(i, new PageItemInfo()
                {
                    side = PageItemSide.中间,
                    showType = PageItemShowType.位移,
                    startPos = new Vector3(0f, 0f, 0f),
                    endPos = new Vector3(0f, 0.042f, 0f),
                });
            }

            var headObj = BaseView
                .FindObject("汉字@跟读钓鱼_多宝钓鱼竿_NOani_0", Character.transform);
            // The tail effect ends on the fishing-rod object, the same one whose animator Init
            // takes for _toolAnimator.
            tailMoveLastPoint = new []{ headObj.transform };
        }
    }
}
