/*
 * Runs a read-along balloon scene. InitFinder looks up the scene objects, the five-point tail path
 * and the page item timings. Init binds the animators and picks a model path: a feedback model
 * placed inside Balloon, or a character model used later on PhotoCard. PlayStart runs the intro
 * coroutine, and AfterHidePanel starts the success coroutine, which either pops out a card through
 * ShowCardOut or blows up the balloon model. PlayBadFeedback plays the failure reactions. Stop,
 * Skip and OnDispose cancel the coroutines held in _cor and _successCor and send the notification
 * that resets the cards.
 */
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using Hotfix.ChineseCharacter.CharacterLearning;
namespace Hotfix.ChineseCharacter
{
    using static XPI.Res;
    using static XPI.Aud;
    using UnityEngine;
    using System;
    using System.Collections;
    using DG.Tweening;
    using System.Collections.Generic;
    using Cysharp.Threading.Tasks;
    using ILRuntime.Redstone;

    /// <summary>
    /// Created through the protected constructor from a scene transform; AB holds the path of the
    /// prefab this widget drives.
    /// </summary>
    public class ReadStepBalloonWidget : ReadInteractionBase
    {
        public GameObject ToolParent { get; private set; }
        public GameObject Character { get; private set; }
        public GameObject Sprite { get; private set; }
        public GameObject PhotoCard { get; private set; }
        public GameObject FarCameraPoint { get; private set; }
        public GameObject BalloonMachine { get; private set; }


        /// <summary>
        /// Holds the balloon rig, or the instantiated feedback model when isFillFeedbackProp is
        /// false.
        /// </summary>
        public GameObject Balloon { get; private set; }

        /// <summary>
        /// _cor holds the intro coroutine and _successCor the success coroutine, so Stop, Skip and
        /// OnDispose can remove whichever is still running.
        /// </summary>
        private ILRSCoroutine.CoroutineID _cor;
        private ILRSCoroutine.CoroutineID _successCor;

        private Animator _faceAnimator;
        private Animator _bodyAnimator;
        private Animator _spriteAnimator;
        private Animator _balloonAnimator;
        private Animator _balloonMachineAnimator;
        private ReadStepProxy _readStepProxy;
        /// <summary>
        /// Prefab path for this interaction's scene.
        /// </summary>
        public const string AB = "readstepballoon.seg/prefab/readstepballoon.prefab";

        protected ReadStepBalloonWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Init reads Character, Sprite, Balloon and BalloonMachine, which are only assigned here,
        /// so these lookups have to run before Init.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            FarCameraPoint = BaseView.FindObject("远机位", transform);
            Character = BaseView.FindObject("Character", transform);
            Sprite = BaseView.FindObject("Sprite", transform);
            PhotoCard = BaseView.FindObject("PhotoCard", transform);
            ToolParent = BaseView.FindObject("气球/汉字@跟读气球_气球_NOani_0/Point007/Point008/Point006", transform);
            BalloonMachine = BaseView.FindObject("气球机", transform);
            Balloon = BaseView.FindObject("气球", transform);
            // The tail path takes children 0 to 4 of "path"; if that object has fewer than five
            // children, GetChild throws.
            tailEffectMovePath = new Transform[5];
            for (int i = 0; i < 5; i++)
            {
                tailEffectMovePath[i] = BaseView.FindObject("path", transform).transform.GetChild(i);
            }
            pageItem = BaseView.FindObject("书页内容", transform);
            infoDic = new Dictionary<int, PageItemInfo>();
            for (int i = 0; i < pageItem.transform.childCount; i++)
            {
                // Each page child is centered and scaled in, staggered by 0.05s per index: child 0
                // at 0s, child 3 at 0.15s.
                infoDic.Add(i, new PageItemInfo() { side = PageItemSide.中间, showType = PageItemShowType.缩放, showDelay = i * 0.05f });
            }
            // The tail effect's final point is the Character transform.
            tailMoveLastPoint = new Transform[1];
            tailMoveLastPoint[0] = Character.transform;
        }

        public override void Init(GameObject[] gotoShowSpriteEffectObjs = null)
        {
            base.Init(gotoShowSpriteEffectObjs);
            // The shadow stays hidden until StartCor shows it together with the scale-up.
            _shadow.gameObject.SetActive(false);
            _bodyAnimator = BaseView.FindObject("汉字@新多宝_日常服_NOani_0", Character.transform).GetComponent<Animator>();
            _faceAnimator = BaseView.FindObject("汉字@新多宝_NOani_0", Character.transform).GetComponent<Animator>();
            _spriteAnimator = BaseView.FindObject("太一_NOani_0", Sprite.transform).GetComponent<Animator>();
            _balloonAnimator = BaseView.FindObject("汉字@跟读气球_气球_NOani_0", Balloon.transform).GetComponent<Animator>();
            // The balloon animator is frozen at speed 0 until StartCor sets it to 1.
            _balloonAnimator.speed = 0;
            _balloonMachineAnimator = BaseView.FindObject("汉字@跟读气球_气筒_NOani_0", BalloonMachine.transform).GetComponent<Animator>();
            _readStepProxy = AppCore.Facade.GetProxy<ReadStepProxy>("ReadStepProxy");
            // Tail settings: one shared tail effect, one split point, no tail feedback, a 1s move,
            // and an end point lifted 1 unit above Character.
            singleCommonTailEffect = true;
            splitPoint = new int[1];
            isNeedTailFeedBack = false;
            _tailMoveTime = 1f;
            _tailEffectLastPointOffset = new Vector3(0, 1, 0);
            // With isFillFeedbackProp the path is the character model, which SuccessShowAction
            // builds on PhotoCard; otherwise it is a feedback model, which is placed into Balloon
            // right away.
            _feedBackPath = isFillFeedbackProp ? _readStepProxy.GetCharacterModel() : _readStepProxy.GetFeedbackPathByType();
            //填充字为相应字模
            if (!isFillFeedbackProp)
            {
                // Hides the stock balloon and instantiates the feedback model at Balloon's origin.
                // _balloonAnimator is then rebound to the Animator on the model's first child, so
                // every later "blow" trigger and speed change drives the model instead.
                _balloonAnimator.gameObject.SetActive(false);
                IRes<GameObject> feedBackModel = AppCore.Res.Load<GameObject>(_feedBackPath);
                GameObject model = GameObject.Instantiate(feedBackModel.Result, Balloon.transform);
                model.transform.localPosition = Vector3.zero;
                model.transform.localEulerAngles = Vector3.zero;
                _balloonAnimator = model.transform.GetChild(0).GetComponent<Animator>();
                _balloonAnimator.speed = 0;
            }
        }

        /// <summary>
        /// Removes both coroutines, stops the happy sound and tells the card handlers to stop and
        /// reset.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            if (_cor != null) ChineseCharacterUtility.RemoveCor(_cor);
            if (_successCor != null) ChineseCharacterUtility.RemoveCor(_successCor);
            if (_happySound != null) _happySound?.Stop(false, true);
            AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
        }
        /// <summary>
        /// Same cleanup as Stop, applied after the base skip.
        /// </summary>
        public override void Skip()
        {
            base.Skip();
            if (_cor != null) ChineseCharacterUtility.RemoveCor(_cor);
            if (_successCor != null) ChineseCharacterUtility.RemoveCor(_successCor);
            if (_happySound != null) _happySound?.Stop(false, true);
            AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
        }
        /// <summary>
        /// Removes the coroutines and resets the cards; Facade is reached through ?., so a missing
        /// Facade does not throw during teardown.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_cor != null) ChineseCharacterUtility.RemoveCor(_cor);
            if (_successCor != null) ChineseCharacterUtility.RemoveCor(_successCor);
            AppCore.Facade?.SendNotification("writestepcmds_stop_and_reset_cards");
        }

        public override void PlayStart(Action cb)
        {
            base.PlayStart(cb);
            // The coroutine is stored in _cor so it can be cancelled before the callback fires.
            _cor = ChineseCharacterUtility.StartCor(RefSObject, StartCor(cb));
        }

        /// <summary>
        /// Timeline: a 0.3s scale-up, a 0.5s wait, sad triggers and balloon playback, the intro
        /// voice for its full length, then 1s of idle before the callback. For example, a 3s voice
        /// gives the callback about 4.5s after start.
        /// </summary>
        private IEnumerator StartCor(Action callBack)
        {
            Character.transform.DOScale(1.4f, 0.3f).SetEase(Ease.OutBack).SetLink(Character);
            BalloonMachine.transform.DOScale(1.4f, 0.3f).SetEase(Ease.OutBack).SetLink(BalloonMachine);
            Balloon.transform.DOScale(1.4f, 0.3f).SetEase(Ease.Linear).SetLink(Balloon);
            Sprite.transform.DOScale(1.4f, 0.3f).SetEase(Ease.OutBack).SetLink(Sprite);
            _shadow.gameObject.SetActive(true);
            yield return Coro.Wait(0.5f);
            _spriteAnimator.SetTrigger("talk");
            _faceAnimator.SetTrigger("sad");
            _bodyAnimator.SetTrigger("sad");
            _soundList.Add(Audio.Sound.Play("readstepballoon.seg/audio/sound/sfxcgdu029.ogg"));
            _balloonMachineAnimator.SetTrigger("sad");
            _balloonAnimator.speed = 1;
            string voiceEvent = "readstepballoon.seg/audio/voice/vxzty1801.ogg";
            // Only the first character (index 0) gets the balloon intro voice; later characters
            // reuse a readstep voice.
            if (_readStepProxy.ReadCharacterIndex > 0)
            {
                voiceEvent = "readstep.seg/audio/voice/vxzty1505.ogg";
            }
            float pushVoice = Audio.Voice.Play(voiceEvent).Length;
            yield return Coro.Wait(pushVoice);
            _spriteAnimator.SetTrigger("idle");
            yield return Coro.Wait(1);
            callBack?.Invoke();
        }

        /// <summary>
        /// Any running success coroutine is removed first, so only one runs at a time. The return
        /// value is the expected duration: 4.1s when isFillFeedbackProp is true, 5.1s for the
        /// feedback-model path.
        /// </summary>
        public override float AfterHidePanel()
        {
            float result = 4.1f;
            if (_successCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_successCor);
            }
            _successCor = ChineseCharacterUtility.StartCor(RefSObject, SuccessShowAction());
            return result + (isFillFeedbackProp ? 0f : 1f);
        }

        /// <summary>
        /// 成功表现
        /// </summary>
        private IEnumerator SuccessShowAction()
        {
            // Both branches first play the injection effect, two sounds and "blow" on all four rig
            // animators.
            EffectPlayer.Play("能量注入反馈特效");
            _soundList.Add(Audio.Sound.Play("readstepballoon.seg/audio/sound/sfxcgdu032.ogg"));
            _soundList.Add(Audio.Sound.Play("readstepballoon.seg/audio/sound/sfxcgdu033.ogg"));
            _faceAnimator.SetTrigger("blow");
            _bodyAnimator.SetTrigger("blow");
            _balloonMachineAnimator.SetTrigger("blow");
            _balloonAnimator.SetTrigger("blow");
            if (isFillFeedbackProp)
            {
                // Builds the character model under PhotoCard hidden and at scale zero; ShowCardOut
                // later activates it and scales it to 1.
                IRes<GameObject> feedBackModel = AppCore.Res.Load<GameObject>(_feedBackPath);
                GameObject go = GameObject.Instantiate(feedBackModel.Result);
                go.SetActive(false);
                go.transform.SetParent(PhotoCard.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.zero;
                // Defaults are y 2.5 and scale 1. The listed characters sit lower and larger; for
                // example "冬" ends at y 2 and scale 1.5.
                float y = 2.5f;
                float scaleRatio = 1f;
                //生字字符特殊设置偏移，模型才会处在反馈卡中心
                switch (_readStepProxy.Character)
                {
                    case "金":
                    case "前":
                    case "后":
                    case "多":
                    case "西":
                    case "北":
                        y = 2.3f;
                        scaleRatio = 1.2f;
                        break;
                    case "站":
                    case "坐":
                    case "秋":
                    case "令":
                    case "今":
                        y = 2.1f;
                        scaleRatio = 1.5f;
                        break;
                    case "冬":
                        y = 2f;
                        scaleRatio = 1.5f;
                        break;
                    default:
                        break;
                }
                go.transform.GetChild(0).localPosition = new Vector3(0, y, 0);
                // Turns the model's first child 180° about Y.
                go.transform.GetChild(0).localEulerAngles = new Vector3(0, 180, 0);
                go.transform.GetChild(0).localScale = new Vector3(scaleRatio, scaleRatio, scaleRatio);
                // After 1.4s the card sequence is handed to ShowCardOut. It runs on its own and is
                // not tracked by _successCor.
                yield return Coro.Wait(1.4f);
                ShowCardOut(go);
            }
            else
            {
                // Lowers the model by its name. A name containing both strings ends at -0.3,
                // because the second check runs last.
                float offsetY = 0;
                if (_balloonAnimator.transform.name.Contains("奇奇头"))
                {
                    offsetY = -0.2f;
                }
                if (_balloonAnimator.transform.name.Contains("雪人"))
                {
                    offsetY = -0.3f;
                }
                _balloonAnimator.transform.localPosition = new Vector3(0, offsetY, 0);
                // Waits 2.3s, then plays the voice, speeds the model animator up to 0.9 and waits
                // the voice length plus 0.2s before the happy reaction.
                yield return Coro.Wait(2.3f);
                var handle = Audio.Voice.Play("readstepballoon.seg/audio/voice/vxzty1805.ogg");
                _balloonAnimator.speed = 0.9f;
                yield return Coro.Wait(handle.Length + 0.2f);
                _spriteAnimator.SetTrigger("happy");
                _soundList.Add(Audio.Sound.Play("readstepballoon.seg/audio/sound/sfxcgdu035.ogg"));
                // Kept in _happySound rather than _soundList so Stop, Skip and PlayEndVoice can
                // stop it.
                _happySound = Audio.Sound.Play("readstep.seg/audio/sound/sfxcgdu012.ogg");
            }
        }

        /// <summary>
        /// Captures _cardShowId on entry. After each await it returns early once IsCardShowOver
        /// reports that show has ended. The delays use Token with SuppressCancellationThrow, so a
        /// cancellation ends the wait without throwing and falls through to that check.
        /// </summary>
        private async void ShowCardOut(GameObject go)
        {
            int showId = _cardShowId;
            _balloonAnimator.speed = 0.9f;
            go.SetActive(true);
            //填空字
            go.transform.DOScale(1f, 0.7f).SetEase(Ease.Linear).SetLink(go);
            await AppCore.UI.ShowAsync(UIs.WndCharacterCards);
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.5f), cancellationToken: Token).SuppressCancellationThrow();
            if (IsCardShowOver(showId)) return;
            // Re-initializes the cards for the current character in the read state before showing
            // them.
            AppCore.Facade.SendNotification("writestepcmds_reinit_cards", _readStepProxy.Character, LearningState.读);
            // Projects a point 0.5 units above the model from the scene camera to the screen, then
            // into UI-camera world space, so the cards appear over the model.
            Vector3 position = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera.WorldToScreenPoint(go.transform.position + new Vector3(0, 0.5f, 0));
            Vector3 worldPosition = AppCore.UI.UICamera.ScreenToWorldPoint(position);
            AppCore.Facade.SendNotification("writestepcmds_show_cards", worldPosition);
            IRes<AudioClip> characterEffectSound = await AppCore.Res.LoadAsync<AudioClip>(_readStepProxy.GetTermAudioName(), Token);
            if (IsCardShowOver(showId)) return;
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.2f), cancellationToken: Token).SuppressCancellationThrow();
            if (IsCardShowOver(showId)) return;
            // The voice length is passed on so the card read-and-scale matches the spoken term.
            float voiceLength = Audio.Voice.Play(characterEffectSound.Result.name, characterEffectSound.Result).Length;
            AppCore.Facade.SendNotification("writestepcmds_read_and_scale_cards", voiceLength);
            await UniTask.Delay(System.TimeSpan.FromSeconds(voiceLength), cancellationToken: Token).SuppressCancellationThrow();
            if (IsCardShowOver(showId)) return;
            _spriteAnimator.SetTrigger("happy");
            _soundList.Add(Audio.Sound.Play("readstepballoon.seg/audio/sound/sfxcgdu035.ogg"));
            _happySound = Audio.Sound.Play("readstep.seg/audio/sound/sfxcgdu012.ogg");
        }

        /// <summary>
        /// 失败表现
        /// </summary>
        public override float PlayBadFeedback()
        {
            // Starts the failure reactions and returns a fixed 2s regardless of the clip lengths.
            FailActionShow();
            return 2f;
        }

        /// <summary>
        /// Set in Init and read again in SuccessShowAction on the fill path.
        /// </summary>
        private string _feedBackPath;

        private void FailActionShow()
        {
            _faceAnimator.SetTrigger("finish");
            _bodyAnimator.SetTrigger("finish");
            _balloonMachineAnimator.SetTrigger("finish");
            _spriteAnimator.SetTrigger("sad");
            Audio.Voice.Play("readstepballoon.seg/audio/voice/vxzty1803.ogg");
            _soundList.Add(Audio.Sound.Play("readstep.seg/audio/sound/sfxcgdu014.ogg"));
            _soundList.Add(Audio.Sound.Play("readstep.seg/audio/sound/sfxcgdu015.ogg"));
        }

        /// <summary>
        /// Looping-style happy sound started at the end of either success branch.
        /// </summary>
        private IAudioPlaybackInfo _happySound;
        public override float PlayEndVoice()
        {
            // Stops the happy sound before the base end voice plays.
            if (_happySound != null) _happySound?.Stop(false, true);
            return base.PlayEndVoice();
        }

    }
}
