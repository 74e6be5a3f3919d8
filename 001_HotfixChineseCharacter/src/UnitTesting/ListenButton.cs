/*
 * Drives a listen button that shows a word's pinyin and plays the word's audio on click. Init
 * finds the icon and text, fetches the proxies, records the original scale and sets the button to
 * zero scale. ShowListenButton loads the audio, grows the button back and enables clicks when the
 * tween ends. HideListenButton disables clicks and shrinks it again. PlayWord returns the clip
 * length so callers can wait for the audio to finish.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using TMPro;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 听读按钮
    /// </summary>
    public class ListenButton : BaseWidget
    {
        /// <summary>
        /// 播放朗读音效的图标
        /// </summary>
        private PlayAudioIconWidget _audioIcon;
        
        private ResourceUtilityProxy _resourceUtility;

        private UnitTestingProxy _proxy;
        
        /// <summary>
        /// 按钮原本的大小
        /// </summary>
        private Vector3 _scale;
        
        /// <summary>
        /// 当前按钮对应的是什么词语
        /// </summary>
        private string _word;
        
        private AudioClip _clip;
        
        private bool _canClick = false;

        /// <summary>
        /// 文字
        /// </summary>
        private TextMeshProUGUI _textMeshPro;

        protected ListenButton(Transform transform) : base(transform)
        {
        }
        
        /// <summary>
        /// 初始化Button
        /// </summary>
        public void Init(bool isAR)
        {
            var audioIcon = FindObject("喇叭1", transform);
            _audioIcon = this.AddWidget<PlayAudioIconWidget>(audioIcon.transform);
            _audioIcon.SetSoundWaves(
                audioIcon.transform.Find("喇叭2").gameObject,
                audioIcon.transform.Find("喇叭3").gameObject);
            _textMeshPro = transform.Find("拼音").GetComponent<TextMeshProUGUI>();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>();
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>();
            // The scale is captured before it is zeroed because Show tweens back to this value.
            _scale = transform.localScale;
            gameObject.SetActive(!isAR);
            
            transform.localScale = Vector3.zero;
            
            gameObject.OnClick(() =>
            {
                if (_canClick)
                {
                    PlayWord();
                }
            });
        }
        
        /// <summary>
        /// 显示
        /// </summary>
        public async void ShowListenButton(string word, Action callback)
        {
            // The cached clip is reused when the same word is shown again; otherwise the new word
            // is recorded and its audio loaded.
            if(_clip == null || _word != word)
            {
                _word = word;
                var (a, clip) = await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow();
                _clip = clip;
                // Stops if the widget was disposed while loading.
                if (IsDisposed)
                {
                    return;
                }
            }
            // Clicks stay off for the 0.5 s grow tween and, together with the callback, come on
            // once it completes.
            _canClick = false;
            _textMeshPro.text = _proxy.GetCurrentWordPinYin(word);
            transform.DOScale(_scale, 0.5f).SetLink(gameObject)
                .OnComplete(() =>
                {
                    _canClick = true;
                    callback?.Invoke();
                });
        }
        
        /// <summary>
        /// 播放词语语音
        /// </summary>
        public float PlayWord()
        {
            if (_word == null)
            {
                return 0;
            }
            // With no clip yet, a background load starts and 0 is returned, so nothing plays this
            // time.
            if (_clip == null)
            {
                SetClip(_word);
                return 0;
            }
            // Sound and icon animation share the clip length, which is also returned: 1.5 for a
            // 1.5 s clip.
            Audio.CharacterVoice.Play(_clip.name, _clip);
            _audioIcon.Play(_clip.length);
            return _clip.length;
        }
        
        async void SetClip(string word)
        {
            var (a, clip) = await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow();
            _clip = clip;
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void HideListenButton()
        {
            _canClick = false;
            // The show tween is killed so its completion cannot re-enable clicks after hiding.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }
    }
}
