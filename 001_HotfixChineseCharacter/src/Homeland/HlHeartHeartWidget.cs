/*
 * Pops a heart showing a word, plays that word's audio half a second after it appears, and then
 * either floats the heart to a target where it bobs and waits for a click (ShowHeart) or flies it
 * on the UI camera to a target and calls back (MoveHeart). _isUsed stays true from the start of a
 * show or move until a hide, click or reset has scaled the heart to zero. _isCanClick is set only
 * after ShowHeart's move ends. Scene timers and the pop sequence are kept in fields so HideHeart,
 * OnClick, ResetHeart and OnDispose can cancel them before the heart shrinks.
 */
using System;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Babybus.CodingTools;
using DG.Tweening;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Aud;
using TMPro;
namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHeartHeartWidget : BaseWidget
    {
        /// <summary>
        /// Taken from child index 1 on the first show or move, then reused.
        /// </summary>
        private TMP_Text _wordTextRef;
        private Sequence _sequence;
        private bool _isUsed;
        /// <summary>
        /// True only from the end of ShowHeart's move until a hide, click or reset.
        /// </summary>
        private bool _isCanClick;
        private string _word;
        private Vector3 _targetPos;
        private UGUIEventHandleData _clickHandleData;
        private GameObject _trailEffect;
        /// <summary>
        /// Kept so a hide or click within the first 0.5 s cancels the pending read.
        /// </summary>
        private ITimeHandler _delayReadWordTimeHandler;
        private ITimeHandler _loopShowTimeHandler;

        protected HlHeartHeartWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The handler is kept in a field so OnDispose can unregister the same instance.
            _clickHandleData =
                new UGUIEventHandleData(UGUIEventName.PointerClick, OnClick);
            gameObject.HandleUGUIEvent(_clickHandleData);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The GameObject may already be destroyed by the time the widget is disposed.
            if (gameObject != null)
            {
                gameObject.UnHandleUGUIEvent(_clickHandleData);
            }

            // Tweens other than this sequence are tied to the GameObject through SetLink.
            _sequence?.Kill();
        }

        /// <summary>
        /// The pop takes 0.3 + 0.1 + 0.075 + 0.15 + 0.15 + 0.3 = 1.075 s. A further 0.3 s delay and
        /// a 0.3 s move follow, so the heart becomes clickable about 1.675 s after this call.
        /// </summary>
        public void ShowHeart(Vector3 targetPos, string word, Vector3 bornPos, float heartScale)
        {
            if (_wordTextRef == null)
            {
                _wordTextRef=transform.GetChild(1).GetComponent<TMP_Text>();
            }
            _isUsed = true;
            _word = word;
            _targetPos = targetPos;
            _wordTextRef.text = word;
            _delayReadWordTimeHandler=SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,()=>
            {
                ReadWord();
            },0.5f);
            transform.position = bornPos;
            // Scale starts at zero so the pop grows from nothing.
            transform.localScale = Vector3.zero;
            _sequence = DOTween.Sequence();
            // The heart rises 0.6 while growing, then drops 0.1, ending 0.5 higher locally. Then
            // it squashes and recovers twice. With heartScale 2 the scales go to (2.5, 1.8, 2),
            // then 2, then (2.1, 1.9, 2), then 2.
            _sequence.Append(transform.DOScale(heartScale, 0.3f).SetEase(Ease.OutQuad).SetLink(gameObject)).Join(transform.DOLocalMoveY(0.6f, 0.3f).SetRelative().SetEase(Ease.OutQuad).SetLink(gameObject)).Append(transform.DOLocalMoveY(-0.1f, 0.1f).SetRelative().SetEase(Ease.OutQuad).SetLink(gameObject)).Append(transform.DOScale(new Vector3(heartScale * 1.25f, heartScale * 0.9f, heartScale), 0.075f).SetEase(Ease.OutQuad).SetLink(gameObject)).Append(transform.DOScale(new Vector3(heartScale, heartScale, heartScale), 0.15f).SetEase(Ease.OutBack).SetLink(gameObject)).Append(transform.DOScale(new Vector3(heartScale * 1.05f, heartScale * 0.95f, heartScale), 0.15f).SetEase(Ease.OutQuad).SetLink(gameObject)).Append(transform.DOScale(new Vector3(heartScale, heartScale, heartScale), 0.3f).SetEase(Ease.OutBack).SetLink(gameObject)).OnComplete(() =>
            {
                transform.DOMove(_targetPos, 0.3f).SetDelay(0.3f).SetEase(Ease.Linear).OnComplete(
                    () =>
                    {
                        _isCanClick = true;
                        // One bob starts at once, then another every 3.2 s. Each bob lasts 1.5 s
                        // up plus 1.5 s down, which leaves a 0.2 s rest.
                        SetLoopShow();
                        _loopShowTimeHandler=SGlobal.CurrentScene.Time.AddInterval(SGlobal.CurrentScene,SetLoopShow,3.2f);
                    }).SetLink(gameObject);
            }).SetLink(gameObject);
        }
        
        /// <summary>
        /// Uses the same pop as ShowHeart but never sets _isCanClick and never starts the bob. It
        /// finishes by calling moveEndCallback after a curved flight.
        /// </summary>
        public void MoveHeart(Vector3 targetPos, string word, Vector3 bornPos, float heartScale, Action moveEndCallback)
        {
            if (_wordTextRef == null)
            {
                _wordTextRef=transform.GetChild(1).GetComponent<TMP_Text>();
            }

            // The trail holder is looked up and registered with the effect manager once. On later
            // calls it is hidden until the flight begins.
            if (_trailEffect == null)
            {
                _trailEffect = BaseView.FindObject("新字教学-第28课道具-大爱心/HeartTailEffect_Holder",transform);
                App.Main.EffectManager.ShowHolders(_trailEffect.name, _trailEffect);
            }
            else
            {
                _trailEffect.SetActive(false);
            }
            _isUsed = true;
            _word = word;
            _targetPos = targetPos;
            _wordTextRef.text = word;
            _delayReadWordTimeHandler=SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,()=>
            {
                ReadWord();
            },0.5f);
            // The layer is switched to 0 for the pop and to 5 for the flight.
            ChineseCharacterUtility.ChangeLayer(gameObject.transform, 0);
            transform.position = bornPos;
            transform.localScale = Vector3.zero;
            _sequence = DOTween.Sequence();
            _sequence.Append(transform.DOScale(heartScale, 0.3f).SetEase(Ease.OutQuad).SetLink(gameObject)).Join(transform.DOLocalMoveY(0.6f, 0.3f).SetRelative().SetEase(Ease.OutQuad).SetLink(gameObject)).Append(transform.DOLocalMoveY(-0.1f, 0.1f).SetRelative().SetEase(Ease.OutQuad).SetLink(gameObject)).Append(transform.DOScale(new Vector3(heartScale * 1.25f, heartScale * 0.9f, heartScale), 0.075f).SetEase(Ease.OutQuad).SetLink(gameObject)).Append(transform.DOScale(new Vector3(heartScale, heartScale, heartScale), 0.15f).SetEase(Ease.OutBack).SetLink(gameObject)).Append(transform.DOScale(new Vector3(heartScale * 1.05f, heartScale * 0.95f, heartScale), 0.15f).SetEase(Ease.OutQuad).SetLink(gameObject)).Append(transform.DOScale(new Vector3(heartScale, heartScale, heartScale), 0.3f).SetEase(Ease.OutBack).SetLink(gameObject)).OnComplete(
                () =>
                {
                    // The flight starts 0.2 s after the pop ends. This timer is not stored, so
                    // HideHeart and ResetHeart cannot cancel it.
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,()=>
                    {
                        _trailEffect.SetActive(true);
                        ChineseCharacterUtility.ChangeLayer(gameObject.transform, 5);
                        // Maps the heart's world position through the proxy's main camera to a
                        // screen point, then back to world space through the UI camera. This way
                        // it appears in the same spot on the UI.
                        Vector3 mainCameraPos =
                            Facade.GetProxy<HlCakeSpriteProxy>("HlCakeSpriteProxy").mainCamera.WorldToScreenPoint(transform.position);
                        mainCameraPos = UI.UICamera.ScreenToWorldPoint(mainCameraPos);
                        // z is zeroed so the heart sits on the UI plane.
                        mainCameraPos.z = 0;
                        transform.position = mainCameraPos;
                        // The scale shrinks from 500 to 100 over 0.5 s, which matches the 0.5 s
                        // curve move, so both finish together.
                        transform.localScale = Vector3.one * 500;
                        transform.DOScale(100, 0.5f).SetEase(Ease.Linear).SetLink(gameObject);
                        Sound.Play("homelandcakesprite.seg/audio/sound/sfxcgjld04013.ogg");
                        CurveMover.Move(gameObject, _targetPos, 0.5f, () =>
                        {
                            Sound.Play("homelandcakesprite.seg/audio/sound/sfxcgjld04014.ogg");
                            // The heart ends invisible, but _isUsed is left true until HideHeart
                            // or ResetHeart runs.
                            transform.localScale = Vector3.zero;
                            moveEndCallback?.Invoke();
                        });
                    },0.2f);
                }).SetLink(gameObject);
        }

        /// <summary>
        /// Does nothing on a widget that is not in use. A time of exactly 0 hides the heart at
        /// once. Any other value shrinks it with a tween and clears _isUsed when the tween
        /// completes.
        /// </summary>
        public void HideHeart(float time = 0.3f)
        {
            if (!_isUsed) return;
            _isCanClick = false;
            SGlobal.CurrentScene.Time.Remove(_delayReadWordTimeHandler);
            SGlobal.CurrentScene.Time.Remove(_loopShowTimeHandler);
            _sequence?.Kill();
            // Kills every tween on the transform, including the ShowHeart move and any bob in
            // progress.
            transform.DOKill();
            if (time == 0)
            {
                transform.localScale = Vector3.zero;
                _isUsed = false;
                return;
            }

            transform.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
            {
                _isUsed = false;
            }).SetLink(gameObject);
        }

        /// <summary>
        /// Works only once ShowHeart has settled. It reads the word at once, cancels both timers so
        /// the word is not read again, and shrinks the heart over 0.2 s.
        /// </summary>
        private void OnClick(PointerEventData data)
        {
            if (!_isCanClick) return;
            SGlobal.CurrentScene.Time.Remove(_delayReadWordTimeHandler);
            SGlobal.CurrentScene.Time.Remove(_loopShowTimeHandler);
            _isCanClick = false;
            ReadWord();
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
            {
                _isUsed = false;
            }).SetLink(gameObject);
        }

        /// <summary>
        /// Loads the clip for the current _word through HomelandProxy. SuppressCancellationThrow
        /// gives a tuple whose second item is the loaded value, so a cancelled load falls into the
        /// null-clip branch.
        /// </summary>
        private async void ReadWord()
        {
            Log.Info("读："+_word);
            var pair = await Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordAudio(_word).SuppressCancellationThrow();
            // The widget may have been disposed while the load was awaited.
            if (IsDisposed) return;
            var clip = pair.Item2;
            if (clip == null)
            {
                XPI.Log.Info("未加载到音频："+_word,Color.red);
                return;
            }
            Voice.Play(clip.name, clip);
        }

        /// <summary>
        /// Tells a caller whether this heart is free to reuse.
        /// </summary>
        public bool GetIsUsed()
        {
            return _isUsed;
        }
        

        /// <summary>
        /// Moves 0.03 up over 1.5 s, then 0.03 back down. Both moves are relative, so the heart
        /// returns to where it started.
        /// </summary>
        private void SetLoopShow()
        {
            transform.DOLocalMoveY(0.03f, 1.5f).SetRelative().SetEase(Ease.Linear).OnComplete(() =>
            {
                transform.DOLocalMoveY(-0.03f, 1.5f).SetRelative().SetEase(Ease.Linear).OnComplete(() =>
                {
                    
                }).SetLink(gameObject);
            }).SetLink(gameObject);
        }

        /// <summary>
        /// Cancels timers and tweens like HideHeart, but shrinks with a zero-length tween. _isUsed
        /// is cleared in that tween's completion callback.
        /// </summary>
        public void ResetHeart()
        {
            if (!_isUsed)
            {
                return;
            }

            SGlobal.CurrentScene.Time.Remove(_delayReadWordTimeHandler);
            SGlobal.CurrentScene.Time.Remove(_loopShowTimeHandler);
            _isCanClick = false;
            _sequence?.Kill();
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0).OnComplete(() =>
            {
                _isUsed = false;
            }).SetLink(gameObject);
        }
    }
}
