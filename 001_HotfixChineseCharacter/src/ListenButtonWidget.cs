/*
 * Drives a speaker button that plays a word's audio. InitFinder locates the pinyin text, the
 * refresh effect and the button. Initialize attaches the sound-wave icon, hides the widget by zero
 * scale and hooks the click. UpdatePinYinContent stores the word, plays an effect and a sound, and
 * writes the pinyin after a short coroutine delay. Each accepted click then sends that word in a
 * notification and animates the icon.
 */
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using Babybus.Evo.AssetToolkit;
namespace Hotfix.ChineseCharacter
{
    public class ListenButtonWidget : BaseWidget
    {
        private PlayAudioIconWidget _audioIcon;
        /// <summary>
        /// Holds the scale captured in Initialize, so ShowListenItem can restore it after
        /// HideListenItem sets it to zero.
        /// </summary>
        private Vector3 _scale;
        /// <summary>
        /// Holds the realtime of the last accepted click, for the debounce in
        /// OnPlayAudioButtonDown.
        /// </summary>
        private float _timer;
        private string _word;
        private TMP_Text _pinYinText;
        private GameObject _refreshedEffect;
        private Button _button;

        protected ListenButtonWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            var laBaParent = BaseView.FindObject("LaBaParent", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(laBaParent.transform);
            _audioIcon.SetSoundWaves(laBaParent.transform.Find("LaBa1").gameObject, laBaParent.transform.Find("LaBa2").gameObject);
            _scale = transform.localScale;
            HideListenItem();

            // _button is assigned in InitFinder and must already be set when this line runs.
            this._button.onClick.AddListener(OnPlayAudioButtonDown);
        }

        protected override void OnDispose()
        {
            if (this.gameObject == null)
                return;

            this._button.onClick.RemoveAllListeners();
        }


        public void ShowListenItem()
        {
            transform.localScale = _scale;
        }

        public void HideListenItem()
        {
            transform.localScale = Vector3.zero;
        }

        public void UpdatePinYinContent(string word, string pinyin)
        {
            _word = word;

            App.Main.EffectManager.PlayHolders(_refreshedEffect.name, _refreshedEffect);
            Audio.Sound.PlayAsync("_segment/audio/sound/sfxcgszb01003.ogg", Token);
            // The pinyin text changes 0.2 s later through the scene's coroutine runner, so the
            // previous text remains while the effect starts.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ShowPinyin(pinyin));
        }

        private IEnumerator ShowPinyin(string pinyin)
        {
            yield return Coro.Wait(0.2f);
            _pinYinText.text = pinyin;
        }

        public void PlayAudio(float time)
        {
            _audioIcon.Play(time);
        }

        public void OnPlayAudioButtonDown()
        {
            // Clicks less than 1.5 s after the last accepted one are ignored. With an accepted
            // click at 10.0 s, a click at 11.2 s returns here and one at 11.6 s is accepted.
            // _timer starts at 0, so a first click is accepted only once 1.5 s have passed since
            // startup.
            if (Time.realtimeSinceStartup - _timer < 1.5f) return;

            _timer = Time.realtimeSinceStartup;

            // Sends the word last stored by UpdatePinYinContent, which is null before its first
            // call.
            AppCore.Facade.SendNotification("opengiftcommoncmds_play_word_clip", _word);
            PlayAudio(1);
        }

        protected override void InitFinder()
        {
            _pinYinText = BaseView.FindObject("Text", transform).GetComponent<TMP_Text>();
            _refreshedEffect = BaseView.FindObject("通用变身效果01_UI层", transform);
            _button = BaseView.FindObject("LaBaParent", transform).GetComponent<Button>();
        }
    }
}
