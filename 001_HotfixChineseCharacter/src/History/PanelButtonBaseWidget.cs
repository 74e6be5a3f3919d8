/*
 * Base class for a prompt button that pops in with a scale tween and reads out the current word's
 * audio, optionally repeating on a timer. ReadWord looks for a clip cached in the shared
 * HistoryStoryProxy. If none is cached, GetWordClip loads and caches one, then calls back into
 * ReadWord. PlayClip plays only when the proxy flags allow and this widget is not already playing.
 * Every finished or skipped playback calls OpenAutoAudioPlay while auto play is on, which replaces
 * the single pending timer, so reads keep repeating. Subclasses assign the speaker icon widget.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class PanelButtonBaseWidget : BaseWidget
    {
        /// <summary>
        /// Seconds to wait, after a playback ends or is skipped, before auto play reads again.
        /// </summary>
        private readonly float _interval = 4.5f;

        protected PlayAudioIconWidget _audioIcon;

        protected HistoryStoryProxy _proxy;
        
        // 喇叭特效显示控制
        private GameObject _showEffect;

        protected string _word;
        protected bool   _isAudio;
        /// <summary>
        /// Only the first Show plays the shake.
        /// </summary>
        private bool _isFirst = true;
        protected bool   _isAutoPlay;
        private ITimeHandler _autoTimeHandler;

        protected PanelButtonBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _showEffect = BaseView.FindObject("题目刷新特效", transform);
        }

        protected override void Initialize()
        {
            _proxy         = AppCore.Facade.GetProxy<HistoryStoryProxy>("HistoryStoryProxy");
            // The button starts invisible at scale zero until Show is called.
            transform.localScale = Vector3.zero;
        }

        public virtual void SetWord(Table.WordLibrary wordData)
        {
            _word = wordData.WORD;
        }

        public virtual void SetIsCanClick(bool isCanClick)
        {
        }

        public virtual void Show()
        {
            // Kills any running scale tween, such as a Hide still in progress, before snapping to
            // full size.
            transform.DOKill();
            transform.localScale = Vector3.one;
            
            App.Main.EffectManager.PlayHolders(_showEffect.name, _showEffect);
            
            if (_isFirst)
            {
                _isFirst = false;
                // The completion handler resets the scale to exactly one, whatever value the shake
                // stopped at.
                transform.DOShakeScale(0.5f, 1.3f, 30, 90, true).SetLink(gameObject).OnComplete(() =>
                {
                    transform.localScale = Vector3.one;
                });
                return;
            }
        }

        public virtual void Hide(float time = 0.5f)
        {
            transform.DOKill();

            // A time of zero hides the button at once, without a tween.
            if (time == 0)
            {
                transform.localScale = Vector3.zero;
                return;
            }

            transform.DOScale(0.0f, time).SetLink(gameObject);
        }

        protected void StoPlayEffect()
        {
            _audioIcon?.Stop();
        }

        public void OpenAutoAudioPlay()
        {
            _isAutoPlay = true;
            
            // Removing the previous timer keeps at most one read pending, so each call restarts
            // the countdown.
            if (_autoTimeHandler != null) 
                SGlobal.CurrentScene.Time.Remove(_autoTimeHandler);
            
            _autoTimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, ReadWord, _interval, true);
        }

        public void StopAutoAudioPlay()
        {
            if (_autoTimeHandler != null) 
                SGlobal.CurrentScene.Time.Remove(_autoTimeHandler);
            
            _isAutoPlay = false;

            StoPlayEffect();
            // The character voice is stopped only while the learning UI is not open.
            if (!_proxy.isOpenLearningUI)
            {
                Audio.CharacterVoice.StopAll();
            }
        }

        public virtual void ReadWord()
        {
            if (string.IsNullOrEmpty(_word))
                return;

            // Clips are cached in the proxy, keyed by the word itself.
            var wordClip = _proxy.GetWordClip(_word);

            if (wordClip == null)
            {
                // 加载单字音频
                GetWordClip(_word, ReadWord, () =>
                {
                    if (_isAutoPlay)
                        OpenAutoAudioPlay();
                });
            }
            else
            {
                PlayClip(wordClip);
            }
        }

        protected void PlayClip(AudioClip clip)
        {
            // All three conditions must hold to play. Otherwise nothing plays, but auto play is
            // still re-armed.
            if (!_isAudio && _proxy.isProblemVoice && !_proxy.isOpenLearningUI)
            {
                var length = clip.length;
                Audio.CharacterVoice.Play(clip.name, clip);
                _isAudio = true;
                // Once the clip's length has elapsed, this clears _isAudio and re-arms auto play.
                // With a 1.2 second clip, the next read starts 1.2 + 4.5 = 5.7 seconds after this
                // one.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    _isAudio = false;
                    if (_isAutoPlay)
                        OpenAutoAudioPlay();
                }, length, true);
                // Resets the icon animation before starting it again for this clip's length.
                StoPlayEffect();
                _audioIcon?.Play(length);
                return;
            }
            
            if (_isAutoPlay)
                OpenAutoAudioPlay();
        }

        // 根据名称获取对应的单字音频片段并且播放
        protected async void GetWordClip(string word, Action successCallback, Action failCallback)
        {
            var audio = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadWordAudio(word);

            // If the widget was disposed during the load, nothing is cached and neither callback
            // runs.
            if (IsDisposed)
                return;
            
            if (audio != null)
            {
                // 将获取的音频记录下来，防止反复加载
                _proxy.SetWordClip(word, audio);
                successCallback?.Invoke();
            }
            else
            {
                Log.Error($"{word}音频加载失败");
                failCallback?.Invoke();
            }
        }
    }
}
