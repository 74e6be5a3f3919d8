/*
 * Word cards for a character-guessing study screen. ItemWidget shows one answer word on a button
 * that pops in with a scale tween, then takes clicks, or drags when not on TV, and reports each
 * through callbacks the owner sets; the owner then marks it right or wrong by swapping sprites.
 * ListenWidget shows pinyin and LookWidget shows a hint texture, and each plays the word's voice
 * clip in a scene coroutine. The clip is loaded through StudyWindowProxy on the first play for a
 * word and cached until the word changes. RefreshWord must come before PlayStartClip or
 * PlayWordClip, because isShow gates playback; Hide and OnDispose cancel any pending timeout and
 * coroutine.
 */
using System;
using UnityEngine;
using DG.Tweening;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Cysharp.Threading.Tasks;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    #region 生字猜猜 - ItemWidget

    public class ItemWidget : BaseWidget
    {
        public Image bgImage;
        private TMP_Text _wordText;
        private Button _button;
        
        public string word;
        private Sprite _normalSprite;
        private Sprite _rightSprite;
        private Sprite _wrongSprite;

        /// <summary>
        /// _isCanClick gates every input path, _isCanDrag switches the card from click mode to drag
        /// mode, and _isPointDown with _isDragging tracks a single press from down to up.
        /// </summary>
        private bool _isCanClick;
        private bool _isCanDrag;
        private bool _isDragging;
        private bool _isPointDown;
        /// <summary>
        /// _tranIndex keeps the sibling order from before a press so it can be restored on release,
        /// and _oriPos is the home position recorded when a drag-mode pop-in finishes.
        /// </summary>
        private int _tranIndex;
        private Vector3 _tempPos;
        private Vector3 _oriPos;

        private Action _dragBegin;
        private Action<ItemWidget> _clickCallback;
        private Action<ItemWidget> _dragResult;
        
        protected ItemWidget(Transform trans) : base(trans) { }

        protected override void Initialize()
        {
            base.Initialize();

            bgImage = transform.GetComponent<Image>();
            _button = transform.GetComponent<Button>();
            _wordText = transform.GetComponentInChildren<TMP_Text>();
            _button.onClick.AddListener(OnClick);

            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            
            // On TV the pointer handlers are not registered, so the Button click is the only input
            // path there.
            if (!ChineseCharacterUtility.IsTV())
            {
                gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerDown, new Action<PointerEventData>(OnPointerDown)));
                gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp, new Action<PointerEventData>(OnPointerUp)));
                gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag, new Action<PointerEventData>(OnDrag)));
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            
            _button.onClick.RemoveAllListeners();
            
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            
            if (!ChineseCharacterUtility.IsTV())
            {
                gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerDown, new Action<PointerEventData>(OnPointerDown)));
                gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp, new Action<PointerEventData>(OnPointerUp)));
                gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag, new Action<PointerEventData>(OnDrag)));
            }
        }

        /// <summary>
        /// Input stays off for the 0.5 s scale-up from zero. Afterwards clicks are enabled, and
        /// drag is enabled only when isDrag is set and the device is not a TV; the home position is
        /// read at that moment. DOKill first stops any earlier tween on the card, such as an
        /// OnWrong shrink, so it cannot fight the new pop-in.
        /// </summary>
        public void RefreshItem(string word, bool isDrag = false)
        {
            this.word = word;
            bgImage.sprite = _normalSprite;
            _wordText.text = word;

            gameObject.SetActive(true);

            SetCanClick(false);
            SetCanDrag(false);
            
            transform.DOKill();
            transform.localScale = Vector3.zero;
            // SetLink ties the tween to the GameObject, so DOTween kills it if the object is
            // destroyed before it completes.
            transform.DOScale(1f, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                SetCanClick(true);
                
                if (isDrag)
                {
                    _oriPos = transform.localPosition;
                    if (!ChineseCharacterUtility.IsTV())
                    {
                        SetCanDrag(true);
                    }
                }
            });
        }

        public void SetCallback(Action<ItemWidget> clickCallback, Action dragBegin, Action<ItemWidget> dragResult)
        {
            _clickCallback = clickCallback;
            _dragBegin = dragBegin;
            _dragResult = dragResult;
        }

        public void SetSprite(Sprite normalSprite, Sprite wrongSprite, Sprite rightSprite)
        {
            _normalSprite = normalSprite;
            _wrongSprite = wrongSprite;
            _rightSprite = rightSprite;
            bgImage.sprite = normalSprite;
        }

        public void SetCanClick(bool canClick)
        {
            _isCanClick = canClick;
        }

        public void SetCanDrag(bool canDrag)
        {
            _isCanDrag = canDrag;
        }

        /// <summary>
        /// In drag mode the Button click is ignored, because OnPointerUp reports a press with no
        /// movement as a click and the card would otherwise report it twice.
        /// </summary>
        private void OnClick()
        {
            if (!_isCanClick)
            {
                return;
            }
            
            if (_isCanDrag)
            {
                return;
            }

            _clickCallback?.Invoke(this);
        }

        /// <summary>
        /// A press starts only in drag mode and only once until release. It notifies dragBegin and
        /// moves the card to the last sibling so it draws above the other cards while dragged.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (!_isCanClick)
            {
                return;
            }
            
            if (!_isCanDrag)
            {
                return;
            }

            if (_isPointDown)
            {
                return;
            }

            _isPointDown = true;
            _dragBegin?.Invoke();
            _tranIndex = transform.GetSiblingIndex();
            transform.SetAsLastSibling();
        }

        /// <summary>
        /// The screen point is turned into a world point through the UI camera, keeping the card's
        /// current world z, and then local z is reset to 0 so the card stays flat in its parent's
        /// plane.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (!_isCanClick)
            {
                return;
            }
            
            if (!_isCanDrag)
            {
                return;
            }
            
            if (!_isPointDown)
            {
                return;
            }

            _isDragging = true;
            _tempPos = new Vector3(eventData.position.x, eventData.position.y, transform.position.z);
            transform.position = AppCore.UI.UICamera.ScreenToWorldPoint(_tempPos);
            _tempPos = transform.localPosition;
            _tempPos.z = 0;
            transform.localPosition = _tempPos;
        }

        /// <summary>
        /// Releasing puts the card back at its old sibling index. If any drag event came during the
        /// press, dragResult gets the card; otherwise the press counts as a tap and the click
        /// callback runs.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (!_isCanClick)
            {
                return;
            }
            
            if (!_isCanDrag)
            {
                return;
            }
            
            if (!_isPointDown)
            {
                return;
            }

            _isPointDown = false;
            transform.SetSiblingIndex(_tranIndex);

            if (_isDragging)
            {
                _isDragging = false;
                _dragResult?.Invoke(this);
                return;
            }

            _clickCallback?.Invoke(this);
        }

        /// <summary>
        /// When the app pauses (obj is true), any active press is released as if the pointer
        /// lifted, so the card does not stay in a half-dragged state. eventData is not read by
        /// OnPointerUp, so null is passed.
        /// </summary>
        public void OnApplicationPause(object obj)
        {
            if ((bool)obj)
            {
                if (!_isCanClick)
                {
                    return;
                }
                
                if (gameObject.activeSelf)
                {
                    OnPointerUp(null);
                }
            }
        }

        /// <summary>
        /// With isShake the card shakes for 0.3 s with up to 30 units on x and y at vibrato 30,
        /// then after a 0.2 s delay scales to zero over 0.5 s, about 1 s in all. It stays active
        /// but invisible until RefreshItem scales it back.
        /// </summary>
        public void OnWrong(bool isShake)
        {
            bgImage.sprite = _wrongSprite;
            
            if (!isShake)
            {
                return;
            }
            
            transform.DOShakePosition(0.3f, new Vector3(30, 30, 0), 30).SetLink(gameObject).OnComplete(() =>
            {
                transform.DOScale(0f, 0.5f).SetLink(gameObject).SetDelay(0.2f);
            });
        }

        public void OnRight()
        {
            bgImage.sprite = _rightSprite;
        }

        /// <summary>
        /// _oriPos is only recorded by a drag-mode RefreshItem whose pop-in completed; for other
        /// cards it holds zero or an older position.
        /// </summary>
        public void BackToOriPos()
        {
            transform.localPosition = _oriPos;
            bgImage.sprite = _normalSprite;
        }
    }

    #endregion

    #region 生字猜猜 - ListenWidget

    /// <summary>
    /// Pinyin hint card whose button replays the word's voice clip while a speaker icon animates.
    /// </summary>
    public class ListenWidget : BaseWidget
    {
        private TMP_Text _pinyinText;
        private Button _button;
        private PlayAudioIconWidget _audioIcon;

        /// <summary>
        /// _wordClip caches the loaded clip for _word, and _isPlaying stops a non-interrupting play
        /// from overlapping the current one.
        /// </summary>
        private string _word;
        private AudioClip _wordClip;

        private bool _isCanClick;
        private bool _isPlaying;
        public bool isShow;

        /// <summary>
        /// The timeout handle and coroutine id are kept so Hide and OnDispose can cancel them.
        /// </summary>
        private ITimeHandler _timeHnadler;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _playCoroutine;

        protected ListenWidget(Transform trans) : base(trans) { }

        protected override void Initialize()
        {
            base.Initialize();
            
            _pinyinText = BaseView.FindObject("拼音", transform).GetComponent<TMP_Text>();
            _button = transform.GetComponent<Button>();
            _audioIcon = AddWidget<PlayAudioIconWidget>(BaseView.FindObject("拼音/LaBaParent", transform).transform);
            _audioIcon.SetSoundWaves(_audioIcon.transform.Find("LaBa1").gameObject, _audioIcon.transform.Find("LaBa2").gameObject);

            _button.onClick.AddListener(OnPlayAudioButtonDown);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            
            _button?.onClick.RemoveAllListeners();
            
            if (_timeHnadler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);
            }
            
            if (_playCoroutine != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_playCoroutine);
            }
        }

        /// <summary>
        /// The card is always marked shown and _isPlaying is cleared. The same word keeps its
        /// cached clip and text, while a new word drops the clip so the next play loads it again.
        /// </summary>
        public void RefreshWord(WordLibrary wordData)
        {
            isShow = true;
            
            _isPlaying = false;
            gameObject.SetActive(true);

            if (_word == wordData.WORD)
            {
                return;
            }

            _word = wordData.WORD;
            _wordClip = null;

            _pinyinText.text = wordData.Pinyin;
        }

        public void SetCanClick(bool canClick)
        {
            _isCanClick = canClick;
        }

        /// <summary>
        /// The button never interrupts, so a tap during playback is ignored.
        /// </summary>
        private void OnPlayAudioButtonDown()
        {
            if (!_isCanClick)
            {
                return;
            }
            
            PlayWordClip(false, null);
        }

        public void Hide()
        {
            isShow = false;
            gameObject.SetActive(false);
            
            if (_timeHnadler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);
            }
            
            if (_playCoroutine != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_playCoroutine);
            }
        }

        /// <summary>
        /// Plays the word 0.5 s after the call if the card is still shown then. Only the latest
        /// handle is kept, so Hide cancels only the most recent timeout.
        /// </summary>
        public void PlayStartClip(Action callback)
        {
            _timeHnadler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                if (isShow)
                {
                    PlayWordClip(false, callback);
                }
            }, 0.5f, true);
        }

        /// <summary>
        /// A hidden card returns without calling callback. A non-interrupting call during playback
        /// calls callback at once and leaves the current clip playing.
        /// </summary>
        public void PlayWordClip(bool isInterrupt, Action callback)
        {
            if (!isShow)
            {
                return;
            }
            
            if (!isInterrupt && _isPlaying)
            {
                callback?.Invoke();
                return;
            }
            
            // An interrupting call stops the earlier coroutine before starting the new one, so
            // _playCoroutine always holds the one running.
            if (_playCoroutine != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_playCoroutine);
            }
            _playCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayWordClip(callback));
        }

        /// <summary>
        /// A cached clip plays at once for its own length. Otherwise the coroutine waits for
        /// GetClip to signal; if the loaded clip is null it skips the audio but still clears
        /// _isPlaying and calls callback.
        /// </summary>
        private System.Collections.IEnumerator PlayWordClip(Action callback)
        {
            if (_wordClip != null)
            {
                _isPlaying = true;
                Audio.Voice.Play(_wordClip.name, _wordClip);
                _audioIcon.Play(_wordClip.length);
                yield return Coro.Wait(_wordClip.length);
                _isPlaying = false;
                
                callback?.Invoke();
            }
            else
            {
                _isPlaying = true;
                var isGetting = true;
                GetClip(() =>
                {
                    isGetting = false;
                });
                // Loops until GetClip signals. GetClip returns without signalling when the widget
                // is disposed or hidden or its word changed, so this wait then lasts until the
                // coroutine is removed by Hide, OnDispose or the next play.
                while (isGetting)
                {
                    yield return null;
                }

                if (_wordClip != null)
                {
                    Audio.Voice.Play(_wordClip.name, _wordClip);
                    _audioIcon.Play(_wordClip.length);
                    yield return Coro.Wait(_wordClip.length);
                }
                
                _isPlaying = false;

                callback?.Invoke();
            }
        }

        private async void GetClip(Action callback)
        {
            // The word is captured before the await, so the result can be checked against the word
            // still current afterwards.
            var word = _word;
            var clip = await AppCore.Facade.GetProxy<StudyWindowProxy>("StudyWindowProxy").LoadWordAudio(word);
            
            // A hidden card, or one moved on to another word, drops the result, so the next play
            // loads it again.
            if (_word != word || IsDisposed || !isShow)
            {
                return;
            }
            
            _wordClip = clip;
            
            callback?.Invoke();
        }
    }

    #endregion
    
    #region 生字猜猜 - LookWidget

    /// <summary>
    /// Picture hint card: it shows a texture loaded for the word and plays the word's clip on the
    /// same scheme as ListenWidget, without a speaker icon or button.
    /// </summary>
    public class LookWidget : BaseWidget
    {
        private RawImage _rawImage;
        
        private string _word;
        private AudioClip _wordClip;

        private bool _isPlaying;
        public bool isShow;

        private ITimeHandler _timeHnadler;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _playCoroutine;

        protected LookWidget(Transform trans) : base(trans) { }

        protected override void Initialize()
        {
            base.Initialize();
            _rawImage = transform.GetComponentInChildren<RawImage>();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            
            if (_timeHnadler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);
            }
            
            if (_playCoroutine != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_playCoroutine);
            }
        }

        /// <summary>
        /// A repeated word keeps its image and cached clip. A new word drops the clip and starts
        /// loading its texture.
        /// </summary>
        public void RefreshWord(string word)
        {
            isShow = true;
            
            _isPlaying = false;
            gameObject.SetActive(true);

            if (_word == word)
            {
                return;
            }

            _word = word;
            _wordClip = null;

            ShowWordImage();
        }

        /// <summary>
        /// The texture is cleared first so the previous word's image is not shown while loading. A
        /// result that arrives after disposal or a word change is dropped, and a null texture
        /// leaves the image empty. Unlike GetClip this does not check isShow, so a hidden card
        /// still gets its image.
        /// </summary>
        private async void ShowWordImage()
        {
            _rawImage.texture = null;
            var word = _word;
            var texture2D = await AppCore.Facade.GetProxy<StudyWindowProxy>("StudyWindowProxy").LoadWordHintTexture(word);
            if (IsDisposed || _word != word)
            {
                return;
            }

            if(texture2D!=null)
                _rawImage.texture = texture2D;
        }

        public void Hide()
        {
            isShow = false;
            gameObject.SetActive(false);
            
            if (_timeHnadler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);
            }
            
            if (_playCoroutine != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_playCoroutine);
            }
        }

        /// <summary>
        /// As in ListenWidget, plays 0.5 s later only if the card is still shown, and only the
        /// latest handle is kept.
        /// </summary>
        public void PlayStartClip(Action callback)
        {
            _timeHnadler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                if (isShow)
                {
                    PlayWordClip(false, callback);
                }
            }, 0.5f, true);
        }

        /// <summary>
        /// Same gating as ListenWidget: hidden means no callback, and a non-interrupting call
        /// during playback calls callback at once.
        /// </summary>
        public void PlayWordClip(bool isInterrupt, Action callback)
        {
            if (!isShow)
            {
                return;
            }
            
            if (!isInterrupt && _isPlaying)
            {
                callback?.Invoke();
                return;
            }
            
            if (_playCoroutine != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_playCoroutine);
            }
            _playCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayWordClip(callback));
        }

        /// <summary>
        /// Same flow as ListenWidget's coroutine, but without the speaker icon animation.
        /// </summary>
        private System.Collections.IEnumerator PlayWordClip(Action callback)
        {
            if (_wordClip != null)
            {
                _isPlaying = true;
                Audio.Voice.Play(_wordClip.name, _wordClip);
                yield return Coro.Wait(_wordClip.length);
                _isPlaying = false;
                
                callback?.Invoke();
            }
            else
            {
                _isPlaying = true;
                var isGetting = true;
                GetClip(() =>
                {
                    isGetting = false;
                });
                while (isGetting)
                {
                    yield return null;
                }

                if (_wordClip != null)
                {
                    Audio.Voice.Play(_wordClip.name, _wordClip);
                    yield return Coro.Wait(_wordClip.length);
                }
                
                _isPlaying = false;

                callback?.Invoke();
            }
        }

        /// <summary>
        /// Same rule as ListenWidget: a result for a changed word, a disposed widget or a hidden
        /// card is dropped without signalling, and the clip is then loaded again on the next play.
        /// </summary>
        private async void GetClip(Action callback)
        {
            var word = _word;
            var clip = await AppCore.Facade.GetProxy<StudyWindowProxy>("StudyWindowProxy").LoadWordAudio(word);
            
            if (_word != word || IsDisposed || !isShow)
            {
                return;
            }
            
            _wordClip = clip;
            
            callback?.Invoke();
        }
    }

    #endregion
}
