/*
 * Base card for challenge-tower answer options. InitData fetches the proxies, stores the callbacks
 * and captures the normal background. InitClickData or InitDragData then registers pointer
 * handlers, and OnDispose removes them according to the matching flags. Input is accepted only
 * while _isCanInteractive is set and the card is not 答对. A correct answer spins the card and
 * chains prepare and attack effects through the tower proxy, with longer combo handling at counts
 * 3, 6 and 10. A wrong answer resets the combo, shakes and fades the card. Each path ends by
 * sending a finish notification.
 */
using Coro = ILRuntime.Redstone.Coro;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using ILRuntime.Redstone.UGUIProxies;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerQuestionOptionBaseWidget : BaseWidget
    {
        public HlTowerQuestionType questionType;
        public HlTowerAnswerState answerState;

        // Common
        private HomelandProxy _homelandProxy;
        /// <summary>
        /// Assigned in InitData, so the effect and combo methods below need InitData to have run
        /// first.
        /// </summary>
        protected HlChallengeTowerProxy _towerProxy;
        protected string _currentOptionWord;
        private UGUIEventHandleData _clickDownData;
        private UGUIEventHandleData _clickUpData;
        protected Action _onInteractiveCallback;
        protected Action _onContinueCallback;
        // Click
        private bool _isInitClick;
        // Drag
        private bool _isInitDrag;

        protected bool _isCanInteractive;
        protected Vector3 _oriLocalScale;
        /// <summary>
        /// Created in Initialize and disposed in OnDispose, so coroutines a subclass attaches to it
        /// end with the card.
        /// </summary>
        protected ILRuntime.Redstone.ISObject _refSObject;

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new ILRuntime.Redstone.SObjectInternal();
        }

        public virtual void InitData(string optionWord, HlTowerQuestionType type, Action onInteractiveCallback, Action onContinueCallback)
        {
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>(nameof(HomelandProxy));
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>(nameof(HlChallengeTowerProxy));
            _oriLocalScale = Vector3.one;
            _currentOptionWord = optionWord;
            questionType = type;
            // Attack effects start from this transform's position, which PlayRightEffectMove reads
            // when the attack begins.
            _attackStartTf = transform;
            _onInteractiveCallback = onInteractiveCallback;
            _onContinueCallback = onContinueCallback;
            // Saves the sprite the card has now, so TakePhotoShow can restore it after an answer
            // sprite was applied; _itemBgImage must already come from InitFinder.
            _normalBg = _itemBgImage.sprite;
        }

        public virtual void SetShowWord(string showWord)
        {

        }

        public void InitClickData()
        {
            _isInitClick = true;
            _clickDownData = new UGUIEventHandleData(UGUIEventName.ButtonDown, ClickDown);
            _clickUpData = new UGUIEventHandleData(UGUIEventName.ButtonUp, ClickUp);
            gameObject.HandleUGUIEvent(_clickDownData);
            gameObject.HandleUGUIEvent(_clickUpData);
        }

        #region Drag

        Vector2 _offset = new Vector2(-25, 25);
        Vector2 _baseScreen = new Vector2(1920, 1080);
        protected bool _isClicking;
        private bool _isDraging;
        private bool _isPrompterHide;
        protected Transform _attackStartTf;
        private Vector2 _offsetVec;
        public void InitDragData()
        {
            _isInitDrag = true;
            // Scales the pointer offset from the 1920x1080 reference to the real screen, e.g. on
            // 3840x2160 (-25,25) becomes (-50,50) pixels.
            _offsetVec = new Vector2(_offset.x * Screen.width / _baseScreen.x, _offset.y * Screen.height / _baseScreen.y);
            _clickDownData = new UGUIEventHandleData(UGUIEventName.ButtonDown, OnClickDownInDrag);
            _clickUpData = new UGUIEventHandleData(UGUIEventName.ButtonUp, OnClickUpInDrag);
            _beginDragData = new UGUIEventHandleData(UGUIEventName.BeginDrag, OnBeginDrag);
            _onDragData = new UGUIEventHandleData(UGUIEventName.Drag, OnDrag);
            _endDragData = new UGUIEventHandleData(UGUIEventName.EndDrag, OnEndDrag);
            gameObject.HandleUGUIEvent(_clickDownData);
            gameObject.HandleUGUIEvent(_clickUpData);
            gameObject.HandleUGUIEvent(_beginDragData);
            gameObject.HandleUGUIEvent(_onDragData);
            gameObject.HandleUGUIEvent(_endDragData);
            // The pause handler is registered only on the drag path, and OnDispose removes it
            // whenever the GameObject still exists.
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        private UGUIEventHandleData _beginDragData;
        private UGUIEventHandleData _onDragData;
        private UGUIEventHandleData _endDragData;

        protected override void OnDispose()
        {
            base.OnDispose();
            ((IDisposable)_refSObject)?.Dispose();
            // Each block removes only handlers whose init method set its flag; the null check
            // covers a GameObject already destroyed.
            if (_isInitClick && gameObject != null)
            {
                gameObject.UnHandleUGUIEvent(_clickDownData);
                gameObject.UnHandleUGUIEvent(_clickUpData);
            }
            if (_isInitDrag && gameObject != null)
            {
                gameObject.UnHandleUGUIEvent(_clickDownData);
                gameObject.UnHandleUGUIEvent(_clickUpData);
                gameObject.UnHandleUGUIEvent(_beginDragData);
                gameObject.UnHandleUGUIEvent(_onDragData);
                gameObject.UnHandleUGUIEvent(_endDragData);
            }
            if (gameObject)
            {
                gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            }
        }
        #endregion

        public void SetIsCanInteractive(bool isCan)
        {
            // After an answer, or once SetIsPrompterHide was called, the card stays locked
            // whatever isCan says. Clearing raycastTarget stops the image from receiving pointer
            // events at all.
            if (answerState == HlTowerAnswerState.答对 || answerState == HlTowerAnswerState.答错 || _isPrompterHide)
            {
                _isCanInteractive = false;
                _itemBgImage.raycastTarget = false;
                return;
            }
            _isCanInteractive = isCan;
            _itemBgImage.raycastTarget = isCan;
        }

        public void SetIsPrompterHide()
        {
            _isPrompterHide = true;
        }

        public virtual void ShowItem()
        {
            // Input is enabled only when the grow tween completes. SetLink kills the tween if the
            // GameObject is destroyed first, so the callback never fires.
            transform.DOScale(_oriLocalScale, 0.2f).OnComplete(() =>
            {
                SetIsCanInteractive(true);
            }).SetLink(gameObject);
        }

        public virtual void HideItem()
        {
            // Input is cut before the shrink starts, so a shrinking card cannot be pressed.
            SetIsCanInteractive(false);
            transform.DOScale(0f, 0.2f).SetLink(gameObject);
        }

        public virtual void ForceHide()
        {
            SetIsCanInteractive(false);
            _itemBgImage.DOFade(0, _colorHideDuration).SetLink(_itemBgImage.gameObject);
        }

        public virtual void TakePhotoShow()
        {
            // TakePhotoShow and TakePhotoHide set scale and alpha instantly with no tween. Show
            // also resets the sprite to the one captured in InitData.
            transform.localScale = _oriLocalScale;
            _itemBgImage.DOFade(1, 0f).SetLink(_itemBgImage.gameObject);
            _itemBgImage.sprite = _normalBg;
        }

        public virtual void TakePhotoHide()
        {
            transform.localScale = Vector3.zero;
            _itemBgImage.DOFade(0, 0f).SetLink(_itemBgImage.gameObject);
        }

        #region OnClick
        private void ClickDown(PointerEventData data)
        {
            if (!CheckCanClick())
                return;
            // The interactive callback fires on press, not on release, and the card grows to 1.2
            // times its base scale until ClickUp.
            _onInteractiveCallback?.Invoke();
            transform.DOScale(_oriLocalScale * 1.2f, 0.2f).SetLink(gameObject);
        }

        // 点击按钮
        private void ClickUp(PointerEventData data)
        {
            if (!CheckCanClick())
                return;
            transform.DOScale(_oriLocalScale, 0.2f).SetLink(gameObject);
            OnClickButtonCallback();
        }

        public bool CheckCanClick()
        {
            // SetAnswerState does not clear _isCanInteractive, so the 答对 test is what blocks a
            // correct card until interaction is switched off.
            return _isCanInteractive && answerState != HlTowerAnswerState.答对;
        }

        protected virtual void OnClickButtonCallback()
        {
            // The transform's name is the payload that identifies which option was chosen.
            AppCore.Facade.SendNotification("homelandchallengetowercmds_finish_question", transform.name);
        }
        #endregion
        public virtual void PlayRightProgress(Vector3 targetPos)
        {
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02012.ogg");
            Audio.Voice.Play("homeland.seg/audio/voice/vjld00041.ogg");
                SetAnswerState(HlTowerAnswerState.答对);
            // Moving to last sibling draws the card above its siblings during the spin.
            transform.SetAsLastSibling();
            // Spins 360 degrees about the local Y axis in 0.4 s, then starts the attack from the
            // combo count read at that time.
            transform.DOBlendableLocalRotateBy(Vector3.up * 360f, 0.4f, RotateMode.LocalAxisAdd).OnComplete(() =>
            {
                PlayAttackEffect(targetPos);
            }).SetLink(gameObject);
        }

        protected void PlayAttackEffect(Vector3 targetPos)
        {
            int comboCount = _towerProxy.GetComboCount();
            switch (comboCount)
            {
                // At combo counts 3, 6 and 10, PlayRightEffectMove shows the combo panel and plays
                // the prepare effect itself. For other counts the prepare effect plays now and the
                // move waits for its returned duration.
                case 3:
                case 6:
                case 10:
                    PlayRightEffectMove(targetPos);
                    break;
                default:
                    ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, () =>
                    {
                        PlayRightEffectMove(targetPos);
                    }, _towerProxy.PlayPrepareEffect(_attackStartTf.position));
                    break;
            }
        }

        public virtual void PlayRightEffectMove(Vector3 targetPos)
        {
            int count = _towerProxy.GetComboCount();
            if (_attackStartTf == null)
            {
                return;
            }
            // The start position is captured before any delay, so the effect starts where the card
            // was when the move began.
            var startPos = _attackStartTf.position;
            if (count == 3 || count == 6 || count == 10)
            {
                AppCore.Facade.SendNotification("homelandcmds_show_combo_panel", count);
                // Waits 3.6 s plus 0.1 s per combo, e.g. 4.2 s at combo 6, then the prepare
                // effect's duration, before attacking.
                DOTween.Sequence().AppendInterval(3.6f + count * 0.1f).AppendCallback(() =>
                {
                    DOTween.Sequence().AppendInterval(_towerProxy.PlayPrepareEffect(transform.position)).AppendCallback(() =>
                    {
                        PlayAttackEffect(startPos, targetPos, count);
                    }).SetLink(gameObject);
                }).SetLink(gameObject);
            }
            else
            {
                // An ordinary correct answer attacks with a count of 1.
                PlayAttackEffect(startPos, targetPos, 1);
            }
        }

        private void PlayAttackEffect(Vector3 startPos, Vector3 targetPos, int count)
        {
            // PlayAttackEffect returns the effect duration, so the finish notification is sent
            // once the effect has played.
            DOTween.Sequence().AppendInterval(_towerProxy.PlayAttackEffect(startPos, targetPos, true, count)).AppendCallback(() =>
            {
                // 播放完成后抛出完成回调来执行生成炸弹以及检测是否通关
                AppCore.Facade.SendNotification("homelandchallengetowercmds_finish_right_callback", count);
            }).SetLink(gameObject);
        }

        public virtual void PlayWrongProgress(Vector3 targetPos)
        {
            // Resetting here makes the next correct answer count its combo from zero.
            _towerProxy.ReSetComboCount();
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02017.ogg");
            Audio.Voice.Play("homeland.seg/audio/voice/vjld00015.ogg");
            SetAnswerState(HlTowerAnswerState.答错);
            // Killing tweens and restoring scale stops a press-grow still running, so the shake
            // starts from the normal size.
            transform.DOKill();
            transform.localScale = _oriLocalScale;
            transform.DOShakeRotation(0.5f, 40f, 10, 90f).OnComplete(() =>
            {
                ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, () =>
                {
                    PlayWrongEffectMove(targetPos);
                }, _towerProxy.PlayPrepareEffect(transform.position, false));
                // ForceHide runs as soon as the shake ends, so the card fades while the prepare
                // effect plays.
                ForceHide();
            }).SetLink(gameObject);
        }

        public virtual void PlayWrongEffectMove(Vector3 targetPos)
        {
            // The finish notification waits for the attack duration returned by the proxy.
            ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddTimeout(ILRuntime.Redstone.SGlobal.CurrentScene, () =>
            {
                // 播放完成后抛出完成回调来执行建筑受损逻辑以及检测是否出题
                AppCore.Facade.SendNotification("homelandchallengetowercmds_finish_wrong_callback");
            }, _towerProxy.PlayAttackEffect(transform.position, targetPos, false));
        }

        public virtual void SetAnswerState(HlTowerAnswerState answerState)
        {
            // Only records the state. Subclasses such as the option card swap the visuals, and
            // interaction is not changed here.
            this.answerState = answerState;
        }

        #region Drag

        private void OnBeginDrag(PointerEventData data)
        {
            if (!CheckCanClick())
                return;
            // If the press was handled by OnClickDownInDrag, clearing _isClicking hands the
            // release to OnEndDrag, since OnClickUpInDrag then skips it. Otherwise the press
            // visuals and down hook are applied here.
            if (_isClicking)
            {
                _isClicking = false;
            }
            else
            {
                transform.DOScale(_oriLocalScale * 1.2f, 0.2f).SetLink(gameObject);
                OnDragDownCallback(data);
            }
            _isDraging = true;
            _isDown = true;
        }

        private void OnDrag(PointerEventData data)
        {
            if (_isDraging && CheckCanClick())
            {
                // The proxy turns the offset pointer position into the card's world position, so
                // the card trails the pointer up and to the left.
                transform.position = _homelandProxy.GetDragItemPos(data.position + _offsetVec, transform);
            }
        }

        private void OnEndDrag(PointerEventData data)
        {
            if (!CheckCanClick())
                return;
            if (_isDraging)
            {
                transform.DOScale(_oriLocalScale, 0.2f).SetLink(gameObject);
                OnDragUpCallback(data);
                _isDraging = false;
                _isDown = false;
            }
        }

        private void OnClickDownInDrag(PointerEventData data)
        {
            if (!CheckCanClick())
                return;
            _onInteractiveCallback?.Invoke();
            _isClicking = true;
            transform.DOScale(_oriLocalScale * 1.2f, 0.2f).SetLink(gameObject);
            OnDragDownCallback(data);
            _isDown = true;
        }

        private void OnClickUpInDrag(PointerEventData data)
        {
            if (!CheckCanClick())
                return;
            // Acts only on a press that never became a drag, so each press calls OnDragUpCallback
            // once, either here or in OnEndDrag.
            if (_isClicking)
            {
                transform.DOScale(_oriLocalScale, 0.2f).SetLink(gameObject);
                OnDragUpCallback(data);
                _isClicking = false;
                _isDown = false;
            }
        }

        /// <summary>
        /// Empty hooks that subclasses override to react to press and release on the drag path.
        /// </summary>
        protected virtual void OnDragDownCallback(PointerEventData data)
        {

        }

        protected virtual void OnDragUpCallback(PointerEventData data)
        {

        }


        private void OnApplicationPause(object obj)
        {
            // obj carries the pause flag. On pause while pressed, tweens stop and scale is
            // restored so the card does not stay enlarged.
            if((bool)obj && _isDown)
            {
                transform.DOKill();
                transform.localScale = _oriLocalScale;
                _isDown = false;
            }
        }
        #endregion
        
        #region 选项字选中
        /// <summary>
        /// The same 0.2 s is used for the background fade here and the text fade in subclasses.
        /// </summary>
        protected readonly float _colorHideDuration = 0.2f;
        protected UnityEngine.Sprite _normalBg;
        protected Image _itemBgImage;
        
        #endregion
        
        public string GetCurrentOptionWord()
        {
            return _currentOptionWord;
        }
        private bool _isDown;

        protected HlTowerQuestionOptionBaseWidget(Transform transform) : base(transform)
        {
            
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // The background Image is read from the root object, and InitData later takes its
            // current sprite as the normal background.
            _itemBgImage = transform.GetComponent<Image>();
        }
    }
}
