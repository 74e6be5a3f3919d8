/*
 * Runs a read-along interaction in which a character figure and a cotton candy machine scale in
 * and a prompt voice plays. A successful reading spawns a loaded prefab on the machine and drives
 * the character card window; a failed one plays a broken-machine reaction. InitFinder resolves the
 * scene objects and builds the page layout and tail paths, and Init then reads the read-step proxy
 * and sets the tail options. PlayStart runs the intro coroutine that calls back when done, and
 * AfterHidePanel starts the success sequence. Skip, Stop, Reset and OnDispose tell the card window
 * to stop and reset; Skip and OnDispose also kill the bobbing tween, while Reset and OnDispose
 * stop the looping machine sound.
 */
using System;
using System.Collections;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;
using Coro = ILRuntime.Redstone.Coro;
using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;
using EffectManager = App.Main.EffectManager;
using Object = UnityEngine.Object;
using Tween = DG.Tweening.Tween;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// {zh}
    /// UI-120汉字跟读棉花糖机
    /// {en}
    /// UI-120 CottonCandyMachineWidget
    /// </summary>
    public class CottonCandyMachineWidget : ReadInteractionBase
    {    
        /// <summary>
        /// 源资源包
        /// </summary>
        public const string AB = "readstepcottoncandymachine.seg/prefab/cottoncandymachine.prefab";
        
        /// <summary>
        /// 棉花糖点
        /// </summary>
        public GameObject CottonCandyPoint { get; private set; }
        
        public GameObject InstanceEffect { get; private set; }
        
        public GameObject Sprite { get; private set; }
        
        public GameObject SpriteAnim { get; private set; }
        public Animator SpriteAnim_Animator { get; private set; }
        
        public GameObject Machine { get; private set; }
        
        public GameObject MachineAnim { get; private set; }
        public Animator MachineAnim_Animator { get; private set; }
        
        public GameObject ShowBlueEffect { get; private set; }
        
        public GameObject ShowPinkEffect { get; private set; }
        
        public GameObject BrokenEffect { get; private set; }
        
        public GameObject ShineEffect { get; private set; }
        
        /// <summary>
        /// Intro coroutine started by PlayStart; Skip removes it by this id.
        /// </summary>
        private CoroutineID _cor;
        /// <summary>
        /// Success coroutine id; AfterHidePanel removes any earlier one before starting a new one,
        /// so only one success run is tracked.
        /// </summary>
        private CoroutineID _successCor;
        
        private ReadStepProxy _readStepProxy;
        
        /// <summary>
        /// Looping machine sound started by SuccessShowAction; it is stopped before each restart
        /// and again in Reset and OnDispose.
        /// </summary>
        private IAudioPlaybackInfo _loopAudio;

        /// <summary>
        /// Endless yoyo tween that bobs the spawned object; Skip and OnDispose kill it.
        /// </summary>
        private Tween _autoMoveYTween;
        
        /// <summary>
        /// Set after the first full intro; in a special lesson, later intros skip the talking
        /// animation and the voice prompt.
        /// </summary>
        private bool _isReadStartWord = false;

        /// <summary>
        /// 是否读全部拼音，特殊课阶段第二次
        /// </summary>
        private bool _isSecondFinish = false;

        /// <summary>
        /// Builds the widget around an existing transform.
        /// </summary>
        protected CottonCandyMachineWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            // All paths are relative to the widget's own transform.
            CottonCandyPoint = BaseView.FindObject("CottonCandyPoint", transform);
            InstanceEffect = BaseView.FindObject("CottonCandyPoint/InstanceEffect", transform);
            Sprite = BaseView.FindObject("Sprite", transform);
            SpriteAnim = BaseView.FindObject("Sprite/太一_NOani_0", transform);
            SpriteAnim_Animator = SpriteAnim.GetComponent<Animator>();
            Machine = BaseView.FindObject("Machine", transform);
            MachineAnim = BaseView.FindObject("Machine/汉字@棉花糖机_跟读棉花糖机_NOani_0", transform);
            MachineAnim_Animator = MachineAnim.GetComponent<Animator>();
            ShowBlueEffect = BaseView.FindObject("Machine/汉字@棉花糖机_跟读棉花糖机_NOani_0/棉花糖机_1/棉花糖机_2/棉花糖机_3/Point001/棉花糖机_4/ShowBlueEffect", transform);
            ShowPinkEffect = BaseView.FindObject("Machine/汉字@棉花糖机_跟读棉花糖机_NOani_0/棉花糖机_1/棉花糖机_2/棉花糖机_3/Point001/棉花糖机_4/ShowPinkEffect", transform);
            BrokenEffect = BaseView.FindObject("Machine/汉字@棉花糖机_跟读棉花糖机_NOani_0/棉花糖机_1/BrokenEffect", transform);
            ShineEffect = BaseView.FindObject("Machine/ShineEffect", transform);
            pageItem = BaseView.FindObject("书页内容", transform);
            infoDic = new System.Collections.Generic.Dictionary<int, PageItemInfo>();
            // Adds one layout entry per child of the page content, all centred and scaled in, with
            // a delay that grows 0.05 s per index: child 0 starts at 0 s and child 3 at 0.15 s.
            for (int i = 0; i < pageItem.transform.childCount; i++)
            {
                infoDic.Add(i, new PageItemInfo
                {
                    side = PageItemSide.中间,
                    showType = PageItemShowType.缩放,
                    showDelay = i * 0.05f
                });
            }
            // The tail path uses the first five children of "path"; GetChild throws if there are
            // fewer than five.
            tailEffectMovePath = new Transform[5];
            for (int i = 0; i < 5; i++)
            {
                tailEffectMovePath[i] = BaseView.FindObject("path", transform).transform.GetChild(i);
            }
            // The tail's last point is the machine animation object.
            tailMoveLastPoint = new Transform[1];
            tailMoveLastPoint[0] = MachineAnim.transform;
            farCameraPoint = BaseView.FindObject("FarCam", transform).transform;
        }

        public override void Init(GameObject[] gotoShowSpriteEffectObjs = null)
        {
            base.Init(gotoShowSpriteEffectObjs);
            // Every later step reads character data, audio names and feedback paths from this
            // proxy.
            _readStepProxy = AppCore.Facade.GetProxy<ReadStepProxy>(nameof(ReadStepProxy));
            
            // Tail effect settings: one shared tail, a single split at index 0, no tail feedback,
            // a one-second move that ends 1.5 units above its last point.
            singleCommonTailEffect = true;
            splitPoint = new int[] { 0 };
            
            isNeedTailFeedBack = false;
            
            _tailMoveTime = 1f;
            _tailEffectLastPointOffset = new Vector3(0, 1.5f, 0);
            
            // The shadow stays hidden until the intro scales the machine in.
            _shadow.gameObject.SetActive(false);
            // _isSecondFinish is true only when the character list holds exactly one entry; with a
            // null list it stays false until Reset sets it.
            if (_readStepProxy.characterList != null)
            {
                _isSecondFinish = _readStepProxy.characterList.Length == 1;
            }
        }

        public override void PlayStart(Action cb)
        {
            base.PlayStart(cb);
            // The returned id is kept so that Skip can remove the coroutine.
            _cor = ChineseCharacterUtility.StartCor(RefSObject, StartCor(cb));
        }

        private IEnumerator StartCor(Action callBack)
        {
            // After a 0.5 s pause, both objects pop in over 0.3 s with an overshoot: the machine
            // to scale 1 and the figure to scale 2. SetLink ties each tween to its object's
            // lifetime.
            yield return Coro.Wait(0.5f);

            var op = Sound.Play("readstepcottoncandymachine.seg/audio/sound/sfxcgxzyi00411.ogg");
            _soundList.Add(op);
            Machine.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack).SetLink(Machine);
            Sprite.transform.DOScale(2f, 0.3f).SetEase(Ease.OutBack).SetLink(Sprite);
            _shadow.gameObject.SetActive(true);
            yield return Coro.Wait(0.5f);
            
            // Special lessons only play the spoken prompt on the first intro; later calls just
            // idle and call back.
            if (_isSpecialLesson && _isReadStartWord)
            {
                SpriteAnim_Animator.SetTrigger("idle");
                callBack?.Invoke();
                yield break;
            }
            
            SpriteAnim_Animator.SetTrigger("talk");
            _isReadStartWord = true;
            
            float spTime = 2;
            // The long prompt plays when the proxy marks the first audio tip or recording
            // permission is missing; otherwise the general read-step prompt plays. The wait then
            // matches whichever clip was chosen.
            if (_readStepProxy.IsFirstAudioTip || !_readStepProxy.NativeProtocolProxy.HasRecordPermission())
            {
                var endRef = Audio.Voice.Play("readstepcottoncandymachine.seg/audio/voice/vxzty1501.ogg");
                spTime = endRef.Length;
            }
            else
            {
                var endRef = Audio.Voice.Play("readstep.seg/audio/voice/vxzty1505.ogg");
                spTime = endRef.Length;
            }
            
            yield return Coro.Wait(spTime);
            
            SpriteAnim_Animator.SetTrigger("idle");
            
            // The callback fires only after the prompt has finished and the figure is back to
            // idle.
            callBack?.Invoke();
        }

        public override float AfterHidePanel()
        {
            // Always returns 4 seconds, however long the asynchronous loads inside the success
            // sequence take.
            float time = 4;
            if (_successCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_successCor);
            }
            _successCor = ChineseCharacterUtility.StartCor(RefSObject, SuccessShowAction());
            return time;
        }
        
        private IEnumerator SuccessShowAction()
        {
            // Shows the shine first, then waits one second before restarting the machine animation
            // by turning its Animator off and on.
            EffectManager.ShowHolders("ShineEffect", ShineEffect);
                
            yield return Coro.Wait(1f);
                
            MachineAnim_Animator.enabled = false;
            MachineAnim_Animator.enabled = true;
            
            // Stops any earlier loop so that only one copy of the machine sound is looping.
            _loopAudio?.Stop(false, true);
            _loopAudio = Sound.Play("readstepcottoncandymachine.seg/audio/sound/sfxcgdu019.ogg", new PlayOptions
            {
                Loop = true
            });
            
            string path = string.Empty;
            // When isFillFeedbackProp is set, the character model is spawned with a spawn sound by
            // ShowSugarOut; otherwise the feedback prefab goes through ShowFeedback.
            if (isFillFeedbackProp)
            {
                path = _readStepProxy.GetCharacterModel();
                ShowSugarOut(path);
            }
            else
            {
                path = _readStepProxy.GetFeedbackPathByType();
                ShowFeedback(path).Forget();
            }
        }
        
        /// <summary>
        /// After each await it checks that the widget still exists, is not disposed and has not
        /// been reset; a failed check just returns and leaves any earlier effects in place.
        /// </summary>
        private async void ShowSugarOut(string path)
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            if (null == this.gameObject || IsDisposed || null == res.Result || _isRest)
            {
                return;
            }
            
            // Reads the prefab's own x scale and local y before reparenting and uses them as the
            // target uniform scale and the resting height. Example: a prefab y of 1.0 starts at
            // 0.7 (z 0.3), rises to 1.0 after a 0.2 s delay, then bobs between 1.0 and 1.3.
            var go = Object.Instantiate(res.Result);
            var scaleAxis = go.transform.localScale.x;
            var targetYValue = go.transform.localPosition.y;
            go.transform.SetParent(CottonCandyPoint.transform);
            go.transform.localPosition = new Vector3(0, targetYValue - 0.3f, 0.3f);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.zero;

            var op = Sound.Play("readstepcottoncandymachine.seg/audio/sound/sfxcgxzyi00412.ogg");
            _soundList.Add(op);
            go.transform.DOLocalMoveY(targetYValue, 0.25f)
                .SetEase(Ease.OutBack)
                .SetLink(go)
                .SetDelay(0.2f);
            // The scale grows from zero over 0.5 s. On completion the instance effect gives way to
            // the pink effect when the character contains 公 or 门, and to the blue effect
            // otherwise; the endless bob then starts.
            go.transform.DOScale(scaleAxis, 0.5f)
                .SetLink(go)
                .OnComplete(() =>
                {
                    EffectManager.HideHolders("InstanceEffect", InstanceEffect);
                    if (_readStepProxy.Character.Contains("公") || _readStepProxy.Character.Contains("门"))
                    {
                        EffectManager.ShowHolders("ShowPinkEffect", ShowPinkEffect);
                    }
                    else
                    {
                        EffectManager.ShowHolders("ShowBlueEffect", ShowBlueEffect);
                    }
                    _autoMoveYTween = go.transform.DOLocalMoveY(targetYValue + 0.3f, 2f)
                        .SetEase(Ease.InOutSine)
                        .SetLoops(-1, LoopType.Yoyo)
                        .SetLink(go);
                });
            
            // Waits for the card window to open before reinitialising it with the character in the
            // 读 state.
            await AppCore.UI.ShowAsync(UIs.WndCharacterCards);
            
            if (null == this.gameObject || IsDisposed || _isRest)
            {
                return;
            }
            
            AppCore.Facade.SendNotification("writestepcmds_reinit_cards", _readStepProxy.Character, LearningState.读);
            // Places the cards below the object. The world point is shifted down by 1.7 plus the
            // resting height (2.7 when y is 1.0), projected to the screen by the scene camera,
            // then mapped back into the UI camera's world space.
            var screenPos = AppCore.Facade.GetProxy<SceneCameraProxy>(nameof(SceneCameraProxy)).SceneCamera.WorldToScreenPoint(go.transform.position + new Vector3(0, -1.7f - targetYValue, 0));
            var senceUICamPoint = AppCore.UI.UICamera.ScreenToWorldPoint(screenPos);
            AppCore.Facade.SendNotification("writestepcmds_show_cards", senceUICamPoint);
            
            // The term audio is loaded, and after a 0.5 s pause the voice plays; its length is
            // sent to the cards so that their read-and-scale animation lasts as long as the voice.
            var resAudio = await AppCore.Res.LoadAsync<AudioClip>(_readStepProxy.GetTermAudioName(), Token);
            if (null == this.gameObject || IsDisposed || null == resAudio.Result || _isRest)
            {
                return;
            }
            
            // Cancellation is suppressed rather than thrown, so a cancelled delay falls through to
            // the liveness check and returns.
            await UniTask.Delay(TimeSpan.FromSeconds(.5f), cancellationToken: Token).SuppressCancellationThrow();
            if (null == this.gameObject || IsDisposed || _isRest)
            {
                return;
            }
            
            float readTime = Voice.Play(resAudio.Result.name, resAudio.Result).Length;
            AppCore.Facade.SendNotification("writestepcmds_read_and_scale_cards", readTime);
            
            await UniTask.Delay(TimeSpan.FromSeconds(readTime), cancellationToken: Token).SuppressCancellationThrow();
            
            if (null == this.gameObject || IsDisposed || _isRest)
            {
                return;
            }
            
            // In a special lesson the happy reaction plays only when _isSecondFinish is set;
            // otherwise the sequence ends quietly. Other lessons always end happy.
            if (_isSpecialLesson)
            {
                if (_isSecondFinish)
                {
                    SpriteAnim_Animator.SetTrigger("happy");
                    op = Sound.Play("readstepcottoncandymachine.seg/audio/sound/sfxcgdu020.ogg");
                    _soundList.Add(op);
                }
                return;
            }
            
            SpriteAnim_Animator.SetTrigger("happy");
            op = Sound.Play("readstepcottoncandymachine.seg/audio/sound/sfxcgdu020.ogg");
            _soundList.Add(op);
        }
        
        /// <summary>
        /// Runs the same sequence as ShowSugarOut, but without the spawn sound and always ending
        /// with the happy reaction. It returns UniTaskVoid, so the caller starts it with Forget.
        /// </summary>
        private async UniTaskVoid ShowFeedback(string path)
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            if (null == this.gameObject || IsDisposed || null == res.Result || _isRest)
            {
                return;
            }
            var go = Object.Instantiate(res.Result);
            var scaleAxis = go.transform.localScale.x;
            var targetYValue = go.transform.localPosition.y;
            go.transform.SetParent(CottonCandyPoint.transform);
            go.transform.localPosition = new Vector3(0, targetYValue - 0.3f, 0.3f);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.zero;

            go.transform.DOLocalMoveY(targetYValue, 0.25f)
                .SetEase(Ease.OutBack)
                .SetLink(go)
                .SetDelay(0.2f);
            go.transform.DOScale(scaleAxis, 0.5f)
                .SetLink(go)
                .OnComplete(() =>
                {
                    EffectManager.HideHolders("InstanceEffect", InstanceEffect);
                    if (_readStepProxy.Character.Contains("公") || _readStepProxy.Character.Contains("门"))
                    {
                        EffectManager.ShowHolders("ShowPinkEffect", ShowPinkEffect);
                    }
                    else
                    {
                        EffectManager.ShowHolders("ShowBlueEffect", ShowBlueEffect);
                    }
                    _autoMoveYTween = go.transform.DOLocalMoveY(targetYValue + 0.3f, 2f)
                        .SetEase(Ease.InOutSine)
                        .SetLoops(-1, LoopType.Yoyo)
                        .SetLink(go);
                });
            
            await AppCore.UI.ShowAsync(UIs.WndCharacterCards);
            
            // This repeats the prefab null check along with the liveness check after the card
            // window opens.
            if (null == this.gameObject || IsDisposed || null == res.Result || _isRest)
            {
                return;
            }
            
            AppCore.Facade.SendNotification("writestepcmds_reinit_cards", _readStepProxy.Character, LearningState.读);
            var screenPos = AppCore.Facade.GetProxy<SceneCameraProxy>(nameof(SceneCameraProxy)).SceneCamera.WorldToScreenPoint(go.transform.position + new Vector3(0, -1.7f - targetYValue, 0));
            var senceUICamPoint = AppCore.UI.UICamera.ScreenToWorldPoint(screenPos);
            AppCore.Facade.SendNotification("writestepcmds_show_cards", senceUICamPoint);
            
            var resAudio = await AppCore.Res.LoadAsync<AudioClip>(_readStepProxy.GetTermAudioName(), Token);
            if (null == this.gameObject || IsDisposed || null == resAudio.Result || _isRest)
            {
                return;
            }
            
            await UniTask.Delay(TimeSpan.FromSeconds(.5f), cancellationToken: Token).SuppressCancellationThrow();
            if (null == this.gameObject || IsDisposed || _isRest)
            {
                return;
            }

            float readTime = Voice.Play(resAudio.Result.name, resAudio.Result).Length;
            AppCore.Facade.SendNotification("writestepcmds_read_and_scale_cards", readTime);
            
            await UniTask.Delay(TimeSpan.FromSeconds(readTime), cancellationToken: Token).SuppressCancellationThrow();
            
            if (null == this.gameObject || IsDisposed || _isRest)
            {
                return;
            }
            
            SpriteAnim_Animator.SetTrigger("happy");
            var op = Sound.Play("readstepcottoncandymachine.seg/audio/sound/sfxcgdu020.ogg");
            _soundList.Add(op);
        }

        /// <summary>
        /// Plays the failure reaction and voice and returns a fixed 2.5 s.
        /// </summary>
        public override float PlayBadFeedback()
        {
            FailActionShow();

            Audio.Voice.Play("readstepcottoncandymachine.seg/audio/voice/vxzty1503.ogg");
            return 2.5f;
        }

        private void FailActionShow()
        {
            SpriteAnim_Animator.SetTrigger("sad");
            
            var op = Sound.Play("readstepcottoncandymachine.seg/audio/sound/sfxcgdu022.ogg");
            _soundList.Add(op);
            // Restarting the Animator before the "bad" trigger lets the broken animation play from
            // a fresh state, even if the success animation ran before.
            MachineAnim_Animator.enabled = false;
            MachineAnim_Animator.enabled = true;
            EffectManager.ShowHolders("BrokenEffect", BrokenEffect);
            MachineAnim_Animator.SetTrigger("bad");
            op = Sound.Play("readstepcottoncandymachine.seg/audio/sound/sfxcgdu021.ogg");
            _soundList.Add(op);
        }
        
        public override float PlayEndVoice()
        {
            return base.PlayEndVoice();
        }

        /// <summary>
        /// Removes the intro coroutine, and the success coroutine if one was started, resets the
        /// cards and stops the bob.
        /// </summary>
        public override void Skip()
        {
            base.Skip();
            ChineseCharacterUtility.RemoveCor(_cor);
            if (_successCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_successCor);
            }
            AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
            _autoMoveYTween?.Kill();
        }

        /// <summary>
        /// Unlike Skip, this only resets the cards; coroutines and tweens are left to the base
        /// class.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
        }

        public override void Reset()
        {
            base.Reset();
            // After a reset, a special-lesson success ends with the happy reaction.
            _isSecondFinish = true;
            _loopAudio?.Stop(false, true);
            SpriteAnim_Animator.CrossFade("太一_通用_待机", 0.25f);
            AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
            
            // Destroys spawned children but keeps InstanceEffect. Object.Destroy is deferred to
            // the end of the frame, so childCount and the indices stay stable during the loop.
            if (CottonCandyPoint.transform.childCount > 0)
            {
                for (int i = 0; i < CottonCandyPoint.transform.childCount; i++)
                {
                    var child = CottonCandyPoint.transform.GetChild(i).gameObject;
                    if (child != InstanceEffect)
                    {
                        Object.Destroy(child);
                    }
                }
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The null-conditional lets disposal go on even when Facade is null.
            AppCore.Facade?.SendNotification("writestepcmds_stop_and_reset_cards");
            if (_loopAudio != null)
            {
                _loopAudio?.Stop(false, true);
            }
            _autoMoveYTween?.Kill();
        }
        
    }
}
