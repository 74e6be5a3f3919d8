/*
 * Reads a classification question aloud in a loop: the word and its category come from the
 * question strings, and their voice clips are loaded once through the tower proxy and cached in
 * fields. After both loads finish, a coroutine tied to _refSObject starts. Each pass plays a fixed
 * prompt, the word clip, the category clip and a closing prompt, then waits out the last clip plus
 * the loop interval. The loop repeats while _isInLoop holds. If the widget is disposed during a
 * load, the coroutine never starts.
 */
using Coro = ILRuntime.Redstone.Coro;
using Cysharp.Threading.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerFLBarWidget : HlTowerQuestionBarBaseWidget
    {
        private string _word;
        private string _typeWord;
        private AudioClip _wordClip;
        private AudioClip _fenLeiClip;
        private TMP_Text _wordText;

        public override void InitQuestionBar(string[] str)
        {
            base.InitQuestionBar(str);
            // str must hold at least two entries, the word at index 0 and the category at index 1,
            // or these reads throw.
            _word = str[0];
            _typeWord = str[1];
            FirstReadQuestion(); 
        }

        public async override void FirstReadQuestion()
        {
            base.FirstReadQuestion();
            if (_wordClip == null)
            {
                (_, AudioClip result) = await _towerProxy.LoadWordAudioFormPronunciation(_word).SuppressCancellationThrow();
                _wordClip = result;
                // The widget can be disposed while awaiting, and returning here keeps the loop
                // coroutine from being attached to a dead widget.
                if (IsDisposed)
                    return;
            }
            if (_wordClip == null)
            {
                XPI.Log.Info($"未找到目标读音：{_word}", Color.red);
            }
            if (_fenLeiClip == null)
            {
                (_, AudioClip result) = await _towerProxy.LoadFenLeiWordAudio(_typeWord).SuppressCancellationThrow();
                _fenLeiClip = result;
                if (IsDisposed)
                    return;
            }
            if (_fenLeiClip == null)
            {
                XPI.Log.Info($"未找到分类目标读音：{_typeWord}", Color.red);
            }
            // With no current scene the null-conditional skips the coroutine and leaves
            // _questionCor null, so nothing is read aloud.
            _questionCor = ILRuntime.Redstone.SGlobal.CurrentScene?.Coroutine.Add(_refSObject, LoopShowGuide(0));
        }

        protected override IEnumerator LoopShowGuide(float delayTime)
        {
            yield return Coro.Wait(delayTime);
                
            // _isInLoop is checked only at the top of each pass, so a pass already running plays
            // to its end after the flag is cleared.
            while (_isInLoop)
            {
                _currentInfo = Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00352.ogg");
                yield return Coro.Wait(_currentInfo.Length);
                // A clip that failed to load is skipped, so the pass still plays both fixed
                // prompts.
                if (_wordClip != null)
                {
                    _currentInfo = Audio.Voice.Play(_wordClip.name, _wordClip, null);
                    yield return Coro.Wait(_currentInfo.Length);
                }
                if (_fenLeiClip != null)
                {
                    _currentInfo = Audio.Voice.Play(_fenLeiClip.name, _fenLeiClip, null);
                    yield return Coro.Wait(_currentInfo.Length);
                }
                _currentInfo = Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00308.ogg");
                // The pause after a pass is the closing clip's length plus _loopIntervalTime, e.g.
                // a 2 s clip with a 3 s interval waits 5 s.
                yield return Coro.Wait(_currentInfo.Length + _loopIntervalTime);
                CheckIsForceChangeQuestionGuide();
            }
        }
        protected HlTowerFLBarWidget(Transform transform) : base(transform)
        {

        }
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
