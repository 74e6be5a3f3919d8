/*
 * Shows a question bar whose target word, the first question string, is drawn as an image fetched
 * through HomelandProxy. InitQuestionBar stores the word and then starts both the image load and
 * the first read. Both are async void, so neither waits for the other. FirstReadQuestion caches
 * the word audio, then hands LoopShowGuide to the current scene's coroutine runner, which repeats
 * a fixed voice prompt while _isInLoop holds.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerTZDYBarWidget : HlTowerQuestionBarBaseWidget
    {
        private string _readWord;//要识别的字
        private RawImage _wordSprite;

        public override void InitQuestionBar(string[] str)
        {
            base.InitQuestionBar(str);
            _readWord = str[0];
            SetImage();
            FirstReadQuestion();
        }

        public override async void FirstReadQuestion()
        {
            base.FirstReadQuestion();
            if (_currentClip == null)
            {
                (bool result, var oc) = await _towerProxy.LoadWordAudioFormPronunciation(_readWord).SuppressCancellationThrow();
                _currentClip = oc;
                // The widget may be disposed during the await, and returning here keeps the guide
                // coroutine from starting on it.
                if (IsDisposed == true) return;
            }

            if (_currentClip == null)
                Log.Info("未找到目标读音：" + _readWord, Color.red);
            // With no current scene, _questionCor ends up null and no guide loop runs.
            _questionCor = SGlobal.CurrentScene?.Coroutine.Add(_refSObject, LoopShowGuide(0f));
        }

        protected override IEnumerator LoopShowGuide(float delayTime)
        {
            yield return Coro.Wait(delayTime);
            while (_isInLoop)
            {
                _currentInfo = Audio.Voice.Play(
                    "homelandchallengetower.seg/audio/voice/vjld00020.ogg");
                yield return Coro.Wait(_currentInfo.Length);
                yield return Coro.Wait(_loopIntervalTime);
                CheckIsForceChangeQuestionGuide();
            }
        }
        
        public async void SetImage()
        {
            var (result,
                texture) =await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                .LoadWordTex(_readWord).SuppressCancellationThrow();
            // Skips the assignment if the widget was disposed during the load, no texture came
            // back, or no RawImage was found.
            if (IsDisposed == true||texture==null||_wordSprite==null)return;
            _wordSprite.texture=texture;
        }

        protected HlTowerTZDYBarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _wordSprite = transform.GetComponent<RawImage>();
        }
    }
}
