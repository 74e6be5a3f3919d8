/*
 * A button that shows a word's pinyin, scales itself in, and plays the word's audio on tap while
 * the speaker icon animates for the clip's length. The clip is cached per word: ShowListenButton
 * reloads it only when the word changes or no clip is held. Init must run first, because it looks
 * up the icon, the text, and the proxies and saves the scale to tween back to.
 */
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.UnitTesting;
using UnityEngine;
using Babybus.Evo.Gestures;
using System;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using TMPro;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtCfListenButton : BaseWidget
    {
        private PlayAudioIconWidget _audioIcon;
        /// <summary>
        /// 音频加载
        /// </summary>
        private ResourceUtilityProxy _resourceUtility;
        /// <summary>
        /// 初始大小
        /// </summary>
        private Vector3 _scale;
        /// <summary>
        /// 当前汉字
        /// </summary>
        private string _word;
        /// <summary>
        /// 音频
        /// </summary>
        private AudioClip _clip;
        /// <summary>
        /// 是否响应点击
        /// </summary>
        private bool _canClick;
        //拼音文本框
        private TextMeshProUGUI _textMeshPro;
        /// <summary>
        /// Supplies the pinyin shown in the text box.
        /// </summary>
        private UnitTestingProxy _proxy;

        protected UtCfListenButton(Transform transform) : base(transform)
        { }

        public void Init(bool isAR)
        {
           var audio= BaseView.FindObject("喇叭1", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(audio.transform); 
            _audioIcon.SetSoundWaves(
                audio.transform.Find("喇叭2").gameObject,
                audio.transform.Find("喇叭3").gameObject
            
            );
            

            _textMeshPro = transform.Find("拼音").GetComponent<TextMeshProUGUI>();

            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>(nameof(UnitTestingProxy));
            _scale = transform.localScale;
            // In AR mode the object is inactive; otherwise it starts at zero scale so the show
            // tween can grow it back to _scale.
            gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
            gameObject.OnClick(() =>
            {
                // Taps count only between the end of the show tween and the next hide.
                if (_canClick)
                {
                    PlayWord();
                }
            });
        }

        public async void ShowListenButton(string word, Action callback)
        {
            // Calling ShowListenButton twice with the same word loads once; a new word or a
            // previously failed load triggers a reload.
            if (_clip == null || _word != word)
            {
                _word = word;
                var loadResult = await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow();
                _clip = loadResult.Item2;
                // Stops if the widget was disposed while the load was awaited.
                if (IsDisposed) {return;}
            }
            _canClick = false;
            // The pinyin is set after any audio load, so the old text can stay on screen during
            // that await.
            _textMeshPro.text =  _proxy.GetCurrentWordPinYin(word);
            transform.DOScale(_scale, 0.5f).SetLink(gameObject)
                .OnComplete(() =>
                {
                    _canClick = true;
                    callback?.Invoke();
                });
        }

        /// <summary>
        /// 播放正确音频
        /// </summary>
        public float PlayWord()
        {
            // Returns the clip length in seconds for the caller to wait on. With no word it
            // returns 0. With no clip it starts an async load and returns 0, so only a later tap
            // plays the sound.
            if (_word == null)
            {
                return 0.0f;
            }
            
            if (_clip == null)
            {
                SetClip(_word);
                return 0.0f;
            }
            Audio.CharacterVoice.Play(_clip.name, _clip);
            _audioIcon.Play(_clip.length);
            return _clip.length;
        }

        /// <summary>
        /// 获取汉字音频
        /// </summary>
        private async void SetClip(string word)
        {
            var clip = await _resourceUtility.LoadWordAudio(word).SuppressCancellationThrow();
            _clip = clip.Item2;
        }

        public void HideListenButton()
        {
            _canClick = false;
            // Kills the show tween so that its OnComplete can't turn clicks back on after the
            // hide.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }
    }
}
