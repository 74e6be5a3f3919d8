/*
 * Option card for the non-character question, with an icon image and a word chosen by the owner.
 * PlayRightProgress calls DoRight. When isReadRightWord is set, DoRight plays success audio, marks
 * the card correct and spins it into the attack effect at once. Otherwise it loads the
 * pronunciation of word and runs RightCor, which marks the card correct, plays two voice lines and
 * the word clip in sequence, then spins and attacks. Every SetAnswerState call also fires the
 * callback from SetCallBack. OnDispose removes any running RightCor coroutine.
 */
using System;
using System.Collections;
using App;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerPDTItemWidget : HlTowerQuestionOptionBaseWidget
    {
        /// <summary>
        /// Both are set by the owner: isReadRightWord selects the immediate path in DoRight, and
        /// word is the text whose pronunciation the other path loads.
        /// </summary>
        public bool isReadRightWord;
        public string word;
        
        /// <summary>
        /// Kept so OnDispose can remove the coroutine; it may still hold its default value if
        /// RightCor never started.
        /// </summary>
        private ILRSCoroutine.CoroutineID _rightCor;
        
        /// <summary>
        /// Invoked at the end of every SetAnswerState call, including the 答对 calls made by DoRight
        /// and RightCor.
        /// </summary>
        private Action _callback;

        private Image _iconImage;

        protected HlTowerPDTItemWidget(Transform transform) : base(transform)
        {
        }

        public override void SetAnswerState(HlTowerAnswerState answerState)
        {
            base.SetAnswerState(answerState);

            switch (answerState)
            {
                case HlTowerAnswerState.默认:
                    _itemBgImage.sprite = AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/非字选项卡-默认.png").Result;
                    break;
                case HlTowerAnswerState.答对:
                    _itemBgImage.sprite = AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/非字选项卡-对.png").Result;
                    break;
                case HlTowerAnswerState.答错:
                default:
                    // 答错 and any state not listed above share the wrong-answer sprite.
                    _itemBgImage.sprite = AppCore.Res.Load<Sprite>("homelandchallengetower.seg/ui/题目/非字选项卡-错.png").Result;
                    break;
            }
            
            // Fires after the sprite swap, whatever the state.
            _callback?.Invoke();
        }

        public void SetCallBack(Action callback)
        {
            _callback = callback;
        }
        
        public override void ForceHide()
        {
            base.ForceHide();
            // Fades over _colorHideDuration, unlike the instant fades in TakePhotoShow and
            // TakePhotoHide.
            _iconImage.DOFade(0f, _colorHideDuration).SetLink(_iconImage.gameObject);
        }

        public override void TakePhotoShow()
        {
            base.TakePhotoShow();
            _iconImage.DOFade(1f, 0).SetLink(_iconImage.gameObject);
        }
        
        public override void TakePhotoHide()
        {
            base.TakePhotoHide();
            _iconImage.DOFade(0f, 0).SetLink(_iconImage.gameObject);
        }
        
        public override void PlayRightProgress(Vector3 targetPos)
        {
            DoRight(targetPos);
        }

        /// <summary>
        /// Returns to the caller at the first await; if the widget is disposed during the load, no
        /// coroutine is started.
        /// </summary>
        private async void DoRight(Vector3 targetPos)
        {
            if (isReadRightWord)
            {
                Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02012.ogg");
                Audio.Voice.Play("homeland.seg/audio/voice/vjld00041.ogg");
                SetAnswerState(HlTowerAnswerState.答对);
                transform.SetAsLastSibling();

                transform.DOBlendableLocalRotateBy(Vector3.up * 360f, 0.4f).SetLink(gameObject).OnComplete(() =>
                {
                    PlayAttackEffect(targetPos);
                });
            }
            else
            {
                // A cancelled load yields a null clip through Item2, and RightCor then skips the
                // word reading.
                var wordClip = (await _towerProxy.LoadWordAudioFormPronunciation(word).SuppressCancellationThrow()).Item2;
                if (!IsDisposed)
                {
                    _rightCor = SGlobal.CurrentScene?.Coroutine.Add(_refSObject, RightCor(wordClip, targetPos));
                }
            }
        }

        private IEnumerator RightCor(AudioClip wordClip, Vector3 targetPos)
        {
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02012.ogg");

            SetAnswerState(HlTowerAnswerState.答对);
            transform.SetAsLastSibling();

            // Each wait equals the length of the clip just started, so the voice lines play back
            // to back.
            yield return Coro.Wait(Audio.Voice.Play("homeland.seg/audio/voice/vjld00041.ogg").Length);
            //等待音频播放：非常棒！继续找下一个吧！
            yield return Coro.Wait(Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00279.ogg").Length);

            if (wordClip != null)
            {
                yield return Coro.Wait(Audio.Voice.Play(wordClip.name, wordClip).Length);
            }

            // On this path the spin begins only after all voice lines have finished, unlike the
            // immediate path.
            transform.DOBlendableLocalRotateBy(Vector3.up * 360f, 0.4f).SetLink(gameObject).OnComplete(() =>
            {
                PlayAttackEffect(targetPos);
            });
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            SGlobal.CurrentScene?.Coroutine?.Remove(_rightCor);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The icon is found by the name "Icon" under this transform, not by child index.
            _iconImage = BaseView.FindObject("Icon", transform).GetComponent<Image>();
        }
    }
}
