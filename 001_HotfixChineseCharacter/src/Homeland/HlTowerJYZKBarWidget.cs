/*
 * Builds a row of word cards for a question, loads a pronunciation clip for each word, and runs a
 * looping voice guide over them. InitQuestionBar writes each word into a child card, places the
 * cards with GetWordPosArray, then calls FirstReadQuestion. FirstReadQuestion awaits the clips
 * from _towerProxy and starts LoopShowGuide as a scene coroutine. The first pass of the loop plays
 * a prompt, turns the cards face-up with Show, flashes and reads each word, turns them away with
 * Hide, invokes the show-item callback and sends a notification with true. Later passes only
 * replay a reminder each cycle.
 */
namespace Hotfix.ChineseCharacter.Homeland
{
    using System;
    using System.Collections;
    using ILRuntime.Redstone;
    using App;
    using XPI;
    using UnityEngine;
    using TMPro;
    using DG.Tweening;
    using Cysharp.Threading.Tasks;

    public class HlTowerJYZKBarWidget : HlTowerQuestionBarBaseWidget
    {
        /// <summary>
        /// _words, _wordClips and _wordTexts are parallel arrays indexed by word position; the last
        /// two are sized to the word count in InitQuestionBar.
        /// </summary>
        private string[] _words;
        private AudioClip[] _wordClips;
        private TextMeshPro[] _wordTexts;
        /// <summary>
        /// Invoked once, near the end of the first guide pass, after the cards have been turned
        /// away; set it with SetShowItemCallBack before that point or nothing is shown.
        /// </summary>
        private Action _showItemCallBack;
        
        /// <summary>
        /// Stays true until the first guide pass completes, and chooses between the full reading
        /// sequence and the short reminder in LoopShowGuide.
        /// </summary>
        private bool _isFirst = true;

        protected HlTowerJYZKBarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        
        public override void InitQuestionBar(string[] str)
        {
            base.InitQuestionBar(str);

            _words = str;
            var totalLength = _words.Length;
            _wordTexts = new TextMeshPro[totalLength];
            _wordClips = new AudioClip[totalLength];
            
            // Starts at 1 because child 0 holds the first card and stays active; the other
            // children are hidden here and re-enabled below only for the words present.
            for (var i = 1; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            
            var wordPos = GetWordPosArray(totalLength);

            // The text of the first card is the second child of child 0; its parent, child 0
            // itself, is what gets positioned, matching how the loop below positions each child.
            var obj = transform.GetChild(0).GetChild(1).GetComponent<TextMeshPro>();
            obj.text = _words[0];
            _wordTexts[0] = obj;
            obj.transform.parent.localPosition = wordPos[0];
            
            // Example with three words: children 0, 1 and 2 are placed at x = -210, 0 and 210 and
            // show _words[0..2].
            for (var i = 1; i < str.Length; i++)
            {
                var tf = transform.GetChild(i);
                tf.localPosition = wordPos[i];
                obj = tf.GetChild(1).GetComponent<TextMeshPro>();
                obj.text = _words[i];
                tf.gameObject.SetActive(true);
                _wordTexts[i] = obj;
            }

            // Runs only after every _wordTexts slot is filled, since the guide reads and colours
            // them.
            FirstReadQuestion();
        }
        
        public void SetShowItemCallBack(Action callBack)
        {
            _showItemCallBack = callBack;
        }
        
        /// <summary>
        /// Positions are centred on x = 0 at z = -200: two words sit at x = ±110, three at -210, 0
        /// and 210, and any other count gets a single centred slot.
        /// </summary>
        private Vector3[] GetWordPosArray(int length)
        {
            switch (length)
            {
                case 2:
                    return new []
                    {
                        new Vector3(-110, 0f, -200),
                        new Vector3(110, 0f, -200),
                    };
                case 3:
                    return new []
                    {
                        new Vector3(-210, 0f, -200),
                        new Vector3(0f, 0f, -200),
                        new Vector3(210, 0f, -200), 
                    };
                default:
                    return new []
                    {
                        new Vector3(0, 0f, -200),
                    };
            }
        }
        
        /// <summary>
        /// Rotates each card's parent 180° about Y so the card faces away; once the turn completes,
        /// a zero-duration tween sets its local Z to 0.
        /// </summary>
        public void Hide(float duration)
        {
            for (var i = 0; i < _wordTexts.Length; i++)
            {
                var tf = _wordTexts[i].transform.parent;
                tf.DOLocalRotate(Vector3.up * 180f, duration).SetLink(tf.gameObject).OnComplete(() =>
                {
                    tf.DOLocalMoveZ(0f, 0f).SetLink(tf.gameObject);
                });
            }
        }
        
        /// <summary>
        /// Rotates each card's parent back to zero rotation so it faces forward again; this undoes
        /// Hide.
        /// </summary>
        public void Show(float duration)
        {
            for (var i = 0; i < _wordTexts.Length; i++)
            {
                var tf = _wordTexts[i].transform.parent;
                tf.DOLocalRotate(Vector3.zero, duration).SetLink(tf.gameObject);
            }
        }

        #region 开始音频引导

        /// <summary>
        /// Loads missing clips one at a time, in word order, and keeps clips already loaded on
        /// later calls. A cancelled load leaves null in that slot through Item2. If the widget is
        /// disposed during any await, it returns before the guide coroutine is started.
        /// </summary>
        public override async void FirstReadQuestion()
        {
            base.FirstReadQuestion();

            for (var i = 0; i < _wordClips.Length; i++)
            {
                if (_wordClips[i] == null)
                {
                    _wordClips[i] = (await _towerProxy.LoadWordAudioFormPronunciation(_words[i]).SuppressCancellationThrow()).Item2;

                    if (IsDisposed) return;
                }
            }

            // The coroutine is only added when a current scene exists; the handle goes to
            // _questionCor.
            _questionCor = SGlobal.CurrentScene?.Coroutine.Add(_refSObject, LoopShowGuide(0));
        }
        
        protected override IEnumerator LoopShowGuide(float delayTime)
        {
            while (_isInLoop)
            {
                if (_isFirst)
                {
                    _currentInfo = Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00276.ogg");
                    // 等待音频播放完成
                    yield return Coro.Wait(_currentInfo.Length);

                    Show(0.5f);
                    
                    yield return Coro.Wait(0.5f);

                    for (var i = 0; i < _wordClips.Length; i++)
                    {
                        var text = _wordTexts[i];
                        // Sets the word red at once and back to black after 0.3 s, a brief flash
                        // marking the word being read; the flash happens even if its clip is null.
                        text.DOColor(Color.red, 0).SetLink(text.gameObject);
                        text.DOColor(Color.black, 0).SetDelay(0.3f).SetLink(text.gameObject);
                        // A word with no clip is skipped without waiting, so the next word flashes
                        // right away.
                        if (_wordClips[i] == null) continue;
                        _currentInfo = Audio.Voice.Play(_wordClips[i].name, _wordClips[i]);
                        yield return Coro.Wait(_currentInfo.Length);
                    }
                    
                    yield return Coro.Wait(2f);
                    
                    Hide(0.5f);
                    
                    yield return Coro.Wait(0.5f);
                    
                    _showItemCallBack?.Invoke();
                    _isFirst = false;
                    yield return Coro.Wait(0.2f);
                    // After a 0.2 s wait a notification is sent with true; the next wait subtracts
                    // that 0.2 s, so the callback is still followed by _loopIntervalTime in total.
                    AppCore.Facade.SendNotification("homelandchallengetowercmds_change_question_lock_switch",true);
                    yield return Coro.Wait(_loopIntervalTime - 0.2f);
                }
                else
                {
                    // Every later pass waits 5 s, plays a reminder prompt and then waits the loop
                    // interval.
                    yield return Coro.Wait(5f);
                    
                    _currentInfo = Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00298.ogg");
                    // 等待音频播放完成
                    yield return Coro.Wait(_currentInfo.Length);
                    
                    // 设置一个等待循环的时间
                    yield return Coro.Wait(_loopIntervalTime);
                }

                // 中断当前引导并重新开始时，刷新引导
                CheckIsForceChangeQuestionGuide();
            }
        }

        #endregion
    }
}
