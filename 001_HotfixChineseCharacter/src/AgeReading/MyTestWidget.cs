/*
 * A test panel that loads one server audio clip and plays it. Each frame it shows the
 * AudioSource's own playback time beside a timer it adds up itself, so drift between the two can
 * be seen. The button seeks to the time typed in the input field and resets the timer to it.
 * Initialize starts Play, and the per-frame check is hooked up only after the clip has loaded.
 */
using System;
using TMPro;
using UnityEngine;
using App.Main;
using Cysharp.Threading.Tasks;
using XPI;
using Log = XPI.Log;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class MyTestWidget : BaseWidget
    {
        private TMP_Text _currentAudioSourceText;
        private TMP_Text _currentCountText;
        private TMP_Text _allLength;
        private AudioSource _audioSource;
        private TMP_InputField _inputField;
        private ArNormalClickBaseWidget _clickBase;
        private float _currentCountTime;
        private float _time;
        protected override void Initialize()
        {
            base.Initialize();
            _currentAudioSourceText = FindObject("Image/当前AudioSource时间", transform).GetComponent<TMP_Text>();
            _currentCountText = FindObject("Image/当前计时时间", transform).GetComponent<TMP_Text>();
            _allLength = FindObject("Image/当前目标总长度", transform).GetComponent<TMP_Text>();
            _audioSource = FindObject("Image", transform).GetComponent<AudioSource>();
            _inputField = FindObject("InputField (TMP)", transform).GetComponent<TMP_InputField>();

            _clickBase = this.AddWidget<ArNormalClickBaseWidget>(FindObject("跳转按钮", transform).transform);
            _clickBase.SetClickCallback(ChangeTime);
            Play();
        }

        private void UpdateCheck()
        {
            // Both readouts freeze while the audio is not playing, so the timer pauses with it.
            if (!_audioSource.isPlaying)
            {
                return;
            }
            _currentAudioSourceText.text = $"当前AudioSource时间:{_audioSource.time}";
            _currentCountText.text = $"当前计时时间:{_currentCountTime}";
            // The timer is advanced after display, so the shown value trails the frame by one
            // deltaTime.
            _currentCountTime += Time.deltaTime;
        }

        private void ChangeTime()
        {
            _allLength.text = $"当前AudioSource时间:{_audioSource.clip.length}";
            // The typed value is used as seconds for the seek.
            _time = _inputField.text.ToFloat();
            _audioSource.Pause();
            _audioSource.time = _time;
            // The timer takes the position the source reports after the seek, not the typed value,
            // so both start from the same point.
            _currentCountTime = _audioSource.time;
            _audioSource.Play();
        }

        private async void Play()
        {
            AudioClip audioClip = await AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy").resourceUtilityProxy.GetServerAudio("https://audio.example/sample/test-audio.mp3");
            _audioSource.clip = audioClip;
            Log.Error("加载出来的时间长度："+audioClip.length);
            _allLength.text = $"当前AudioSource时间:{_audioSource.clip.length}";
            _audioSource.Play();
            _currentCountTime = _audioSource.time;
            // Hooked up only after playback starts, so the first comparison begins from the clip's
            // start.
            gameObject.HandleUpdateEvent(UpdateCheck);
        }

        protected MyTestWidget(Transform transform) : base(transform)
        {

        }
    }
}
