/*
 * Drives the candy-sprite level's timer overlay: a dimming mask, a progress bar whose fill and
 * clock icon run down over the level's target time, a start countdown and a finish mark. InitData
 * must run once after the finder to cache child images, the clock animator and count children, and
 * ReStartInitData then resets them each round before ShowProgress plays the intro and starts the
 * timer. The timer is one DOTween whose update moves fill and clock and triggers the low-time
 * effect and its looping sound. On completion it sends one notification at once and another after
 * the bar fades. Every coroutine id is stored so OnDispose can remove it along with the tween.
 */
using System;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.UI;
using Coro = ILRuntime.Redstone.Coro;
using System.Collections;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCandyNormalUiWidget : BaseWidget
    {
        /// <summary>
        /// Prefab path for this widget.
        /// </summary>
        public const string AB = "homelandcandysprite.seg/prefab/hlcandynormalui.prefab";

        /// <summary>
        /// Bar frame images, time fill and clock icon; ReStartInitData turns them opaque white and
        /// TimeOutCoroutine fades them to transparent.
        /// </summary>
        private Image[] _progressImages;
        private Tween _currentTimeTween; //当前时间流逝的补间 
        private float _timeProgressEndValue; //时间进度条的结束值
        /// <summary>
        /// Working copy of the clock's anchored position so StartTime's update rewrites only y and
        /// keeps x.
        /// </summary>
        private Vector2 _clockAnpos;
        private Animator _cloclAnim;

        /// <summary>
        /// Timer length in seconds, both tween duration and divisor for the per-second deltas; the
        /// 100 is replaced by the level's targetTime in ReStartInitData, and it must stay above
        /// zero.
        /// </summary>
        private float _progressTime = 100;

        /// <summary>
        /// Fill amount when the timer starts; the intro shows 1 and snaps to this before counting
        /// down.
        /// </summary>
        private float _timeProgressFullValue = 0.9f;

        private Vector2 _oriAnchoredPos;
        private CoroutineID _showProgressCoroutine;
        private CoroutineID _timeOutCoroutine;
        /// <summary>
        /// Clock y at the start and end of the timer, a travel of 274 - (-243) = 517 units.
        /// </summary>
        private float _clockFullPosY = 274f;
        private float _clockEndPosY = -243f;

        private bool _isShowCountDownTime = false; //表示是否显示了倒计时特效
        private CoroutineID _playCountDownTimeSoundCor;
        private Transform[] _countTrans;
        private Transform _finishTrans;
        private CoroutineID _itemShowCoroutine;

        public Image Self_Image { get; private set; }
        public GameObject ProgressBar { get; private set; }
        public RectTransform ProgressBar_RectTransform { get; private set; }
        public GameObject TimeProgress { get; private set; }
        public Image TimeProgress_Image { get; private set; }
        public GameObject Clock { get; private set; }
        public RectTransform Clock_RectTransform { get; private set; }
        public GameObject Finish { get; private set; }
        public GameObject StartCountTime { get; private set; }
        public GameObject Effect { get; private set; }

        protected HlCandyNormalUiWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Clock starts as a child of ProgressBar; ShowProgressCoroutine moves it out and back.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Image = transform.GetComponent<Image>();
            ProgressBar = BaseView.FindObject("ProgressBar", transform);
            ProgressBar_RectTransform = ProgressBar.GetComponent<RectTransform>();
            TimeProgress = BaseView.FindObject("ProgressBar/TimeProgress", transform);
            TimeProgress_Image = TimeProgress.GetComponent<Image>();
            Clock = BaseView.FindObject("ProgressBar/Clock", transform);
            Clock_RectTransform = Clock.GetComponent<RectTransform>();
            Finish = BaseView.FindObject("Finish", transform);
            StartCountTime = BaseView.FindObject("StartCountTime", transform);
            Effect = BaseView.FindObject("Effect", transform);
        }

        protected override void OnDispose()
        {
            // Null-conditional scene and coroutine lookups let disposal during scene teardown skip
            // removal without throwing.
            if (_currentTimeTween != null)
            {
                _currentTimeTween.Kill();
                _currentTimeTween = null;
            }

            if (_showProgressCoroutine != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_showProgressCoroutine);
                _showProgressCoroutine = null;
            }

            if (_timeOutCoroutine != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_timeOutCoroutine);
                _timeOutCoroutine = null;
            }

            if (_itemShowCoroutine != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_itemShowCoroutine);
                _itemShowCoroutine = null;
            }

            if (_playCountDownTimeSoundCor != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_playCountDownTimeSoundCor);
                _playCountDownTimeSoundCor = null;
            }

            base.OnDispose();
        }

        public void InitData()
        {
            // Order is frame child 0, frame child 1, time fill, clock icon; all four are
            // recoloured together.
            _progressImages = new Image[]
            {
                ProgressBar_RectTransform.GetChild(0).GetComponent<Image>(),
                ProgressBar_RectTransform.GetChild(1).GetComponent<Image>(),
                TimeProgress_Image,
                Clock_RectTransform.GetChild(0).GetComponent<Image>()
            };
            // Animator stays off until ShowProgress so the clock is still between rounds.
            _cloclAnim = Clock_RectTransform.GetChild(0).GetComponent<Animator>();
            _cloclAnim.enabled = false;
            // Captured while the clock is still under ProgressBar, so ShowProgressCoroutine can
            // glide it back to this spot.
            _oriAnchoredPos = Clock_RectTransform.anchoredPosition;
            _countTrans = new Transform[StartCountTime.transform.childCount];
            for (int i = 0; i < _countTrans.Length; i++)
            {
                _countTrans[i] = StartCountTime.transform.GetChild(i);
            }

            _finishTrans = Finish.transform.GetChild(0);
        }

        /// <summary>
        /// Needs InitData first, because it reads _progressImages and _countTrans.
        /// </summary>
        public void ReStartInitData()
        {
            // Puts the clock back under the bar in case a previous intro left it on the root.
            Clock_RectTransform.SetParent(ProgressBar_RectTransform);
            for (int i = 0; i < _progressImages.Length; i++)
            {
                _progressImages[i].color = Color.white;
            }

            // X-scale 0 collapses the bar so the intro can grow it to 1.
            ProgressBar_RectTransform.localScale = new Vector3(0, 1, 1);
            _progressTime = AppCore.Facade.GetProxy<HlCandySpriteProxy>("HlCandySpriteProxy").GetCurrentLevelData().targetTime;
            for (int i = 0; i < _countTrans.Length; i++)
            {
                // Count digits and finish mark start hidden and unrotated, undoing the spin from
                // PlayStartCountTime.
                _countTrans[i].localScale = Vector3.zero;
                _countTrans[i].localRotation = Quaternion.identity;
            }

            _finishTrans.localScale = Vector3.zero;
            _finishTrans.localRotation = Quaternion.identity;
            // Re-arms the one-shot low-time check for the new round.
            _isShowCountDownTime = false;
        }

        public void ShowMaskPanel()
        {
            // Starts as transparent black and fades to 30% alpha over 0.3 s; SetLink ties the
            // tween to the image's GameObject.
            Self_Image.color = new Color(0, 0, 0, 0);
            Self_Image.enabled = true;
            Self_Image.DOFade(0.3f, 0.3f).SetLink(Self_Image.gameObject);
        }

        public void HideMaskPanel()
        {
            Self_Image.enabled = false;
        }

        public void ShowProgress(Action showEndCallback = null)
        {
            // Needs InitData and ReStartInitData first.
            _cloclAnim.enabled = true;
            _cloclAnim.SetTrigger("摆动");
#pragma warning disable 4014
            // The id is kept so OnDispose can cancel the intro midway.
            _showProgressCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,
                ShowProgressCoroutine(showEndCallback));
#pragma warning restore 4014
        }

        /// <summary>
        /// Intro timeline, about 1.9 s: the clock pops to 4x at the root's centre, the bar grows
        /// after 1 s, then the clock returns under the bar at scale 1, and only after that does the
        /// timer start and the callback run.
        /// </summary>
        IEnumerator ShowProgressCoroutine(Action showEndCallback)
        {
            // Moved to the root so it can show large over the centre; anchoredPosition is then
            // reset against the new parent.
            Clock_RectTransform.SetParent(transform);
            Clock_RectTransform.localScale = Vector3.zero;
            Clock_RectTransform.anchoredPosition = Vector3.zero;
            //显示倒计时
            TimeProgress_Image.fillAmount = 1;
            _cloclAnim.speed = 1.5f;
            Clock_RectTransform.DOScale(4, 0.2f).SetLink(Clock);
            yield return Coro.Wait(1f);
            //进入待机动画
            _cloclAnim.SetTrigger("待机");
            ProgressBar_RectTransform.DOScaleX(1, 0.3f).SetEase(Ease.OutQuad).SetLink(ProgressBar);
            yield return Coro.Wait(0.3f);
            // Mask drops once the bar has finished growing.
            Self_Image.enabled = false;
            Clock_RectTransform.transform.SetParent(ProgressBar_RectTransform);
            Clock_RectTransform.DOAnchorPos(_oriAnchoredPos, 0.5f).SetEase(Ease.Linear).SetLink(Clock);
            Clock_RectTransform.DOScale(1, 0.5f).SetEase(Ease.Linear).SetLink(Clock);
            // 0.6 s covers the 0.5 s glide back with a short margin.
            yield return Coro.Wait(0.6f);
            TimeProgress_Image.fillAmount = _timeProgressFullValue;
            _cloclAnim.SetTrigger("摆动");
            _cloclAnim.speed = 1;
            StartTime();
            showEndCallback?.Invoke();
        }

        /// <summary>
        /// Time left is shown only through fill and clock y, both linear in elapsed seconds, so one
        /// tweened counter drives both.
        /// </summary>
        public void StartTime()
        {
            _clockAnpos = Clock_RectTransform.anchoredPosition;
            float currentTime = 0;
            // With _progressTime 100 and an end value of 0, fill drops (0.9 - 0) / 100 = 0.009 and
            // the clock falls 517 / 100 = 5.17 units per second; at 50 s fill is 0.45 and y is 274
            // - 258.5 = 15.5.
            float progressChangeDelta = (_timeProgressFullValue - _timeProgressEndValue) / _progressTime;
            float clockChangeYDelta = (_clockFullPosY - _clockEndPosY) / _progressTime;
            // Tweens currentTime linearly from 0 to _progressTime over _progressTime seconds, so
            // it equals elapsed seconds; PauseTime and UnpauseTime act on this tween.
            _currentTimeTween = DOTween.To(() => currentTime, x => currentTime = x, _progressTime, _progressTime)
                .SetEase(Ease.Linear).OnUpdate(() =>
                {
                    TimeProgress_Image.fillAmount = _timeProgressFullValue - progressChangeDelta * currentTime;
                    _clockAnpos.y = _clockFullPosY - clockChangeYDelta * currentTime;
                    Clock_RectTransform.anchoredPosition = _clockAnpos;
                    // Called every frame; its guard makes it act only once per round.
                    ShowCountDownTime();
                }).OnComplete(() =>
                {
                    // Effect and sound stop before the time-out notification goes out.
                    HideCountDownTime();
                    //超出时间
                    AppCore.Facade.SendNotification("homelandcandyspritecmds_progress_time_out_immediately");
#pragma warning disable 4014
                    _timeOutCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, TimeOutCoroutine());
#pragma warning restore 4014
                }).SetLink(gameObject);
        }

        private void ShowCountDownTime()
        {
            // Fires once, when fill first reaches 0.3 or less; with an end value of 0 and 100 s
            // that is after (0.9 - 0.3) / 0.009 ≈ 66.7 s.
            if (_isShowCountDownTime || TimeProgress_Image.fillAmount > 0.3f)
                return;
            _isShowCountDownTime = true;
            App.Main.EffectManager.ShowHolders("倒计时特效_Holder", Effect.transform.GetChild(0).gameObject);
            // The null check keeps a second looping sound from starting while one is already
            // stored.
            if (_playCountDownTimeSoundCor == null)
            {
                _playCountDownTimeSoundCor =
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayCountDownSounsCor());
            }
        }

        /// <summary>
        /// Plays the tick 0.2 s after starting and then every 0.4 s until the coroutine is removed.
        /// </summary>
        IEnumerator PlayCountDownSounsCor()
        {
            bool isLoop = true;
            yield return Coro.Wait(0.2f);
            while (isLoop)
            {
                Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05012.ogg", false);
                yield return Coro.Wait(0.4f);
            }
        }

        /// <summary>
        /// Only the time-out path calls this; OnDispose removes the sound itself, but stopping the
        /// clock some other way leaves the sound running.
        /// </summary>
        private void HideCountDownTime()
        {
            if (!_isShowCountDownTime)
                return;
            _isShowCountDownTime = false;
            App.Main.EffectManager.HideHolders("倒计时特效_Holder", Effect.transform.GetChild(0).gameObject);
            SGlobal.CurrentScene.Coroutine.Remove(_playCountDownTimeSoundCor);
            _playCountDownTimeSoundCor = null;
        }

        public void PauseTime()
        {
            if (_currentTimeTween != null)
            {
                // Pausing stops the OnUpdate callback, so fill, clock and the low-time check
                // freeze too; Play resumes from the same elapsed time.
                _currentTimeTween.Pause();
            }
        }

        public void UnpauseTime()
        {
            if (_currentTimeTween != null)
            {
                _currentTimeTween.Play();
            }
        }

        /// <summary>
        /// Returns the clock to idle and fades all four bar images to transparent over 0.45 s
        /// before sending the second time-out notification.
        /// </summary>
        IEnumerator TimeOutCoroutine()
        {
            _cloclAnim.SetTrigger("待机");
            for (int i = 0; i < _progressImages.Length; i++)
            {
                _progressImages[i].DOColor(new Color(1, 1, 1, 0), 0.45f)
                    .SetLink(_progressImages[i].gameObject);
            }

            yield return Coro.Wait(0.45f);
            AppCore.Facade.SendNotification("homelandcandyspritecmds_progress_time_out");
        }

        /// <summary>
        /// Chooses the finish mark or the start countdown; only the countdown path invokes action.
        /// </summary>
        public void Play(bool isFinish, Action action)
        {
            if (isFinish)
            {
                _itemShowCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayFinish());
            }
            else
            {
                _itemShowCoroutine =
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayStartCountTime(action));
            }
        }

        /// <summary>
        /// Shows each count child in turn: pop in over 0.5 s, then shrink while spinning 360
        /// degrees over 0.2 s, so three children would take 2.1 s before action runs.
        /// </summary>
        IEnumerator PlayStartCountTime(Action action)
        {
            // One sound covers the whole countdown.
            Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05004.ogg", false);
            for (int i = 0; i < _countTrans.Length; i++)
            {
                _countTrans[i].localScale = Vector3.zero;
                _countTrans[i].DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(_countTrans[i].gameObject);
                yield return Coro.Wait(0.5f);
                _countTrans[i].DOScale(0, 0.2f).SetEase(Ease.Linear).SetLink(_countTrans[i].gameObject);
                _countTrans[i].DOBlendableLocalRotateBy(Vector3.forward * 360, 0.2f, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear).SetLink(_countTrans[i].gameObject);
                yield return Coro.Wait(0.2f);
            }

            action?.Invoke();
        }

        /// <summary>
        /// The mark pops in over 0.5 s, holds until 0.8 s, then shrinks away over 0.5 s.
        /// </summary>
        IEnumerator PlayFinish()
        {
            Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05011.ogg", false);
            _finishTrans.localScale = Vector3.zero;
            _finishTrans.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(_finishTrans.gameObject);
            yield return Coro.Wait(0.8f);
            _finishTrans.DOScale(0, 0.5f).SetEase(Ease.InBack).SetLink(_finishTrans.gameObject);
        }
    }
}
