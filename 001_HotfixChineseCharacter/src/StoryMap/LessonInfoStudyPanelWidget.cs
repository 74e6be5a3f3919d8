/*
 * Shows the characters of one lesson on a story-map panel, either as a two-character term (mode 1)
 * or as a row of single characters, and gives each one a learn state, sprite and colour.
 * SetWordStyle and SetCallback should be called before Init, because building the items reads
 * _mode and _characterStyle, and clicks read the stored callbacks. A click passes a shared
 * half-second debounce kept in _courseInfo.clickTime. It then either shakes a locked item, plays a
 * fixed voice clip for skipped items, or plays the word audio, scales the item and hands the
 * character to the enter callback. Every awaited step checks IsDisposed so nothing runs on a
 * torn-down widget.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class LessonInfoStudyPanelWidget : BaseWidget
    {
        public RectTransform LineTran { get; private set; }

        public GameObject Term { get; private set; }

        /// <summary>
        /// The first word that is neither skipped nor in a finished course and has no entry in
        /// WordDatas; it stays null when every word is skipped, finished or already has data.
        /// </summary>
        public CharacterWidget CurrentWordItem { get; private set; }

        private List<CharacterWidget> _wordLineItems;
        /// <summary>
        /// The leading part of _wordLineItems that is actually shown, one item per course word up
        /// to the number of available items.
        /// </summary>
        private List<CharacterWidget> _currentWordList;
        public List<CharacterWidget> CurrentWordList
        {
            get { return _currentWordList; }
        }

        private AnimationCurve _clickCurve;
        private StorageCommonDataProxy _storageCommonDataProxy;
        /// <summary>
        /// CourseIndex of the lesson whose items were last built; Init compares against it to avoid
        /// rebuilding the same lesson.
        /// </summary>
        private int _checkPoint;
        private LessonUIInfo _courseInfo;
        private Action _clickCallback;
        private Action<string> _enterCallback;

        private CharacterStyle _characterStyle;
        /// <summary>
        /// Layout switch: 1 uses the Term object with its two children, any other value uses the
        /// children of LineTran.
        /// </summary>
        private int _mode;


        protected LessonInfoStudyPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            LineTran = FindObject("Line", this.transform).GetComponent<RectTransform>();
            Term = FindObject("Term", this.transform);
        }

        protected override void Initialize()
        {
            
            if (AppCore.ComplexData != null)
            {
                // The click ease curve comes from shared config; without ComplexData a flat curve
                // of value 0 over time 0..1 is used instead.
                _clickCurve = AppCore.ComplexData.GetCurve(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").clickCurve);
            }
            else
            {
                _clickCurve = AnimationCurve.Constant(0, 1, 0);
            }
            _storageCommonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(nameof(StorageCommonDataProxy));
            // Registers OnDisable so a pending scale tween on the current word is stopped whenever
            // the panel's object is disabled; OnDispose removes the same handler.
            this.gameObject.HandleOnDisableEvent(OnDisable);
            LineTran.gameObject.SetActive(false);
        }


        protected override void OnDispose()
        {
            if (this.gameObject == null)
            {
                return;
            }
            
            this.gameObject.UnHandleOnDisableEvent(OnDisable);
        }

        private void OnDisable()
        {
            if (CurrentWordItem != null)
            {
                DOTween.Kill(CurrentWordItem.transform);
                CurrentWordItem.transform.localScale = Vector3.one;
            }
        }

        
        public void SetWordStyle(int mode ,CharacterStyle characterStyle)
        {
            _mode = mode;
            _characterStyle = characterStyle;
        }
        
        
        /// <summary>
        /// Rebuilds only when the lesson index changes, so calling Init again with the same
        /// CourseIndex keeps the existing items and their states even if the data in courseInfo
        /// changed.
        /// </summary>
        public void Init(LessonUIInfo courseInfo)
        {
            if (_checkPoint != courseInfo.CourseIndex)
            {
                _courseInfo = courseInfo;
                _checkPoint = courseInfo.CourseIndex;
                InitWordItems();
            }
        }

        private void ClearWordItems()
        {
            // On the first build there are no old items to clear.
            if (_wordLineItems == null)
            {
                return;    
            }
            for (int i = 0; i < _wordLineItems.Count; i++)
            {
                // Removing the callback keeps hidden items from the previous lesson from still
                // routing clicks here.
                _wordLineItems[i].SetClickCallBack(null);
                _wordLineItems[i].gameObject.SetActive(false);
            }
        }

        private void InitWordItems()
        {
            ClearWordItems();
            _wordLineItems = new List<CharacterWidget>();
       
            if (_mode == 1)
            {
                var termTransform = Term.transform;
                // Mode 1 takes exactly the first two children of Term as character items, so Term
                // needs at least two children.
                for (int i = 0; i < 2; i++)
                {
                    _wordLineItems.Add(this.AddWidget<CharacterWidget>(termTransform.GetChild(i)));
                }
                
                var termButton= termTransform.GetComponent<Button>();
                // In mode 1 the whole term is one button; the items themselves get no click
                // callback further down.
                termButton.onClick.AddListener(OnClickTerm);
                termButton.enabled = true;
                
                LineTran.gameObject.SetActive(false);
                Term.SetActive(true); 
            }
            else
            {
                for (int i = 0; i < LineTran.childCount; i++)
                {
                    _wordLineItems.Add(this.AddWidget<CharacterWidget>(LineTran.GetChild(i)));
                }
                
                Term.SetActive(false);
                LineTran.gameObject.SetActive(true);
            }
            

            if (_currentWordList == null)
            {
                _currentWordList = new List<CharacterWidget>();
            }
            _currentWordList.Clear();
            CurrentWordItem = null;
            // Example: with four line children and three course words, items 0 to 2 are shown and
            // added to _currentWordList, and item 3 is hidden; course words beyond the item count
            // are not displayed.
            for (int i = 0; i < _wordLineItems.Count; i++)
            {
                if (i < _courseInfo.CourseWords.Count)
                {
                    _currentWordList.Add(_wordLineItems[i]);
                    _wordLineItems[i].gameObject.SetActive(true);
                }
                else
                {
                    _wordLineItems[i].gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < _currentWordList.Count; i++)
            {
                if (_mode != 1)
                {
                    _currentWordList[i].SetClickCallBack(OnClickWordItem);
                }

                // Finds the lesson data for this character by exact string match; a null result
                // means the word has no recorded progress.
                LessonWordData word = null;
                if (_courseInfo.WordDatas != null)
                {
                    for (int j = 0; j < _courseInfo.WordDatas.Count; j++)
                    {
                        if (_courseInfo.WordDatas[j].word == _courseInfo.CourseWords[i])
                        {
                            word = _courseInfo.WordDatas[j];
                            break;
                        }
                    }
                }
                
                // The skip check comes first and wins over finished status. In mode 1 the item
                // gets the finish sprite and the skip sprite is shown separately.
                if (_storageCommonDataProxy.IsSkipWord(_courseInfo.CourseWords[i]))
                {
                    if (_mode == 1)
                    {
                        _currentWordList[i].Init(_courseInfo.CourseWords[i], WordLearnState.跳过, _characterStyle.finishSprite, _characterStyle.skipWordColor);
                        _currentWordList[i].ShowSkip(_characterStyle.skipSprite);
                    }
                    else
                    {
                        _currentWordList[i].Init(_courseInfo.CourseWords[i], WordLearnState.跳过, _characterStyle.skipSprite, _characterStyle.skipWordColor);
                    }
                    continue;
                }
                // Worked case for an unfinished course with words A (skipped), B (data, flower 2),
                // C and D (no data): A gets 跳过, B gets 已完成 with a flower, C gets 正在学 and becomes
                // CurrentWordItem, and D gets 未解锁.
                if (_courseInfo.IsFinish || _courseInfo.IsFinishWord)
                {
                    _currentWordList[i].Init(_courseInfo.CourseWords[i], WordLearnState.已完成, _characterStyle.finishSprite, _characterStyle.finishWordColor);
                    if (word != null && word.flower > 0)
                    {
                        _currentWordList[i].ShowFlower();
                    }
                    else
                    {
                        _currentWordList[i].ShowFlowerBlank();
                    }
                }
                else
                {
                    if (word == null)
                    {
                        if (CurrentWordItem == null)
                        {
                            CurrentWordItem = _currentWordList[i];
                            _currentWordList[i].Init(_courseInfo.CourseWords[i], WordLearnState.正在学, _characterStyle.beingSprite, _characterStyle.beingWordColor);
                        }
                        else
                        {
                            _currentWordList[i].Init(_courseInfo.CourseWords[i], WordLearnState.未解锁, _characterStyle.lockSprite, _characterStyle.lockWordColor);
                        }
                    }
                    else
                    {
                        _currentWordList[i].Init(_courseInfo.CourseWords[i], WordLearnState.已完成, _characterStyle.finishSprite, _characterStyle.finishWordColor);
                        if (word.flower > 0)
                        {
                            _currentWordList[i].ShowFlower();
                        }
                        else
                        {
                            _currentWordList[i].ShowFlowerBlank();
                        }
                    }
                }
            }
           
        }

        public void SetCallback(Action itemClickCallback, Action<string> enterCallback)
        {
            _clickCallback = itemClickCallback;
            _enterCallback = enterCallback;
        }

        private void OnClickWordItem(CharacterWidget item)
        {
            // Debounce shared with OnClickTerm: a click at 10.3 s after one accepted at 10.0 s is
            // ignored. An ignored click does not update clickTime, so a click at 10.6 s is
            // accepted.
            if (Time.realtimeSinceStartup - _courseInfo.clickTime < 0.5f)
            {
                return;
            }
            _courseInfo.clickTime = Time.realtimeSinceStartup;
            // Stops any running scale on the current word and resets it, so a new click starts
            // from normal size.
            if (CurrentWordItem != null)
            {
                DOTween.Kill(CurrentWordItem.transform);
                CurrentWordItem.transform.localScale = Vector3.one;
            }
            
            if (item.State == WordLearnState.未解锁)
            {
                // Shake lasts 0.3 s with strength 30 on x and y, vibrato 30, randomness 90 and
                // fade-out, and is linked to the item's object so it ends with it.
                item.transform.DOShakePosition(0.3f, new Vector3(30, 30), 30, 90, false, true).SetLink(item.gameObject);
            }
            else if (item.State == WordLearnState.跳过)
            {
                var playOptions = new PlayOptions
                {
                    MaxNumAllowed = 1,
                    MaxNumPlayStrategy = MaxNumPlayStrategy.Terminate
                };
                Audio.Sound.PlayAsync("_com#storymap/audio/voice/vdt00028.ogg", playOptions, Token);
            }
            else
            {
                _clickCallback?.Invoke();
                EnterWordItemStep(item);
            }
        }

        private void OnClickTerm()
        {
            if (Time.realtimeSinceStartup - _courseInfo.clickTime < 0.5f)
            {
                return;
            }
            _courseInfo.clickTime = Time.realtimeSinceStartup;
            bool hasUnStudyWord = true;
            bool hasSkipWord = true;
            
            // hasUnStudyWord stays true only if every word is 未解锁, and hasSkipWord only if every
            // word is 跳过. For states [跳过, 未解锁] both become false, so the term is entered. With an
            // empty list both stay true and the term shakes.
            for (int i = 0; i < _currentWordList.Count; i++)
            {
                if (hasUnStudyWord && _currentWordList[i].State != WordLearnState.未解锁)
                {
                    hasUnStudyWord = false;
                }
                
                if (hasSkipWord && _currentWordList[i].State != WordLearnState.跳过)
                {
                    hasSkipWord = false;
                }

                if (!hasUnStudyWord && !hasSkipWord)
                {
                    break;
                }
                
            }
            if (hasUnStudyWord)
            {
                Term.transform.DOShakePosition(0.3f, new Vector3(30, 30), 30, 90, false, true).SetLink(Term);
            }
            else if (hasSkipWord)
            {
                var playOptions = new PlayOptions
                {
                    MaxNumAllowed = 1,
                    MaxNumPlayStrategy = MaxNumPlayStrategy.Terminate
                };
                Audio.Sound.PlayAsync("_com#storymap/audio/voice/vdt00028.ogg", playOptions, Token);
            }
            else
            {
                _clickCallback?.Invoke();
                // The first word's character is what later reaches the enter callback in mode 1.
                EnterWordItemStep(_currentWordList[0]);
            }
        }

       
        /// <summary>
        /// Plays every word's audio in order while the term scales up, and waits each clip's length
        /// plus 0.2 s. clickTime is never changed here, so enterCallback runs straight after the
        /// loop.
        /// </summary>
        public async void ZoomTrans(Action enterCallback)
        {
            float clickTime = 0.2f;
            Term.transform.DOScale(1.1f, clickTime).SetEase(_clickCurve).SetLink(Term);
            for (int i = 0; i < _currentWordList.Count; i++)
            {
                var t = 0f;
                var audioClip = await AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy)).LoadWordAudio(_currentWordList[i].character);
                if (IsDisposed)
                {
                    return;
                }
                
                if (audioClip != null)
                {
                    var playbackInfo = Audio.Voice.Play(audioClip.name, audioClip);
                    t = playbackInfo.Length;
                }

                // If Token is cancelled the delay ends early without throwing; only the IsDisposed
                // check stops the rest of the sequence.
                await UniTask.Delay(TimeSpan.FromSeconds(t + clickTime), cancellationToken: Token).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
            }

            if (clickTime <= 0.2f)
            {
                enterCallback?.Invoke();
            }
            else
            {
                await UniTask.Delay(TimeSpan.FromSeconds(clickTime - 0.2f), cancellationToken: Token).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }

                enterCallback?.Invoke();
            }
        }

        /// <summary>
        /// Shared by both click paths. In mode 1 it reads the whole term aloud; otherwise it plays
        /// the clicked item's audio. Either way it ends by passing item.character to
        /// _enterCallback.
        /// </summary>
        public async void EnterWordItemStep(CharacterWidget item)
        {
            if (item == null)
            {
                return;
            }
            float clickTime = 0.2f;
            // In mode 1 clickTime stays 0.2 s, so after the last word's delay the callback fires
            // at once.
            if (_mode == 1)
            {
                Term.transform.DOScale(1.1f, clickTime).SetEase(_clickCurve).SetLink(Term);
                for (int i = 0; i < _currentWordList.Count; i++)
                {
                    var t = 0f;
                    var audioClip = await AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy)).LoadWordAudio(_currentWordList[i].character);
                    if (IsDisposed)
                    {
                        return;
                    }
                    if (audioClip != null)
                    {
                        var playbackInfo = Audio.Voice.Play(audioClip.name, audioClip);
                        t = playbackInfo.Length;
                    }
                    await UniTask.Delay(TimeSpan.FromSeconds(t + clickTime), cancellationToken: Token).SuppressCancellationThrow();
                    if (IsDisposed)
                    {
                        return;
                    }
                }
            }
            else
            {
                var audioClip = await AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy)).LoadWordAudio(item.character);
                if (IsDisposed)
                {
                    return;
                }
                
                if (audioClip != null)
                {
                    var playbackInfo = Audio.Voice.Play(audioClip.name, audioClip);
                    // clickTime now holds the clip length, so the total wait before entering
                    // matches the audio. For a 1.5 s clip there is a 0.2 s wait, then 1.3 s more.
                    clickTime = playbackInfo.Length;
                }

                item.transform.DOScale(1.1f, 0.2f).SetEase(_clickCurve).SetLink(item.gameObject);
                // The 0.2 s wait covers the scale tween. A clip of 0.2 s or less, or no clip at
                // all, enters right after it.
                await UniTask.Delay(TimeSpan.FromSeconds(0.2f), cancellationToken: Token).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
            }

            if (clickTime <= 0.2f)
            {
                _enterCallback?.Invoke(item.character);
            }
            else
            {
                await UniTask.Delay(TimeSpan.FromSeconds(clickTime - 0.2f), cancellationToken: Token).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
                _enterCallback?.Invoke(item.character);
            }
        }
        

        public async UniTask AutoEnterWordItemStep()
        {
            // Picks the word to enter without a click: the current 正在学 word if there is one,
            // otherwise the last word scanning from the end that is neither 跳过 nor 未解锁. If neither
            // exists, nothing happens.
            CharacterWidget nextWord = null;
            if (CurrentWordItem == null)
            {
                for (int i = _currentWordList.Count - 1; i >= 0; i--)
                {
                    if (_currentWordList[i].State != WordLearnState.跳过
                        && _currentWordList[i].State != WordLearnState.未解锁)
                    {
                        nextWord = _currentWordList[i];
                        break;
                    }
                }
                
            }
            else
            {
                nextWord = CurrentWordItem;
            }
            
            if (nextWord == null)
            {
                return;
            }
            var audioClip = await AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy)).LoadWordAudio(nextWord.character);
            if (IsDisposed)
            {
                return;
            }
            if (audioClip != null)
            {
                var playbackInfo = Audio.Voice.Play(audioClip.name, audioClip);
                float t = playbackInfo.Length;

                // Starts the 0.4 s scale 0.4 s before the clip ends. A 1.0 s clip waits 0.6 s and
                // then 0.4 s, entering about when the audio finishes; clips of 0.4 s or less wait
                // 0.
                await UniTask.Delay(TimeSpan.FromSeconds(t > 0.4f ? t - 0.4f : 0), cancellationToken: Token).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
            }

            // No ease curve here, unlike the click paths. OnDisable resets this scale only when
            // nextWord is CurrentWordItem.
            nextWord.transform.DOScale(1.1f, 0.4f).SetLink(nextWord.gameObject);

            await UniTask.Delay(TimeSpan.FromSeconds(0.4f), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            _enterCallback?.Invoke(nextWord.character);
        }
    }
}
