/*
 * Turns named notifications into calls on the shared Audio channels (Bgm, Sound, Voice,
 * CharacterVoice), reading each call's arguments by position from the notification's args array.
 * The companion proxy decides whether background music starts muted, from per-scene flags held in
 * StorageBabyInfoProxy. The block remembers the scene type of the last requested music, so
 * unmuting can apply that setting again. PauseAudio and UnPauseAudio share two fields, so music
 * that was already paused is not resumed by a global unpause. CheckAudio runs on iOS or after a
 * native "close" callback and resets audio output when the playing music's clock stops advancing.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Caching;
using Babybus.Evo.Product;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Aud;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter{
    public class AudioPlayManagerBlock : BlockMediator{
        public const string NAME = "AudioPlayManagerBlock";

        public AudioPlayManagerBlock() : base(NAME, null){
        }

        /// <summary>
        /// The proxy registered here is the one OnRegistered later looks up by NAME for the mute
        /// decisions.
        /// </summary>
        public override List<IProxy> RegisterProxies(){
            List<IProxy> retList = new List<IProxy>();
            retList.Add(new AudioPlayManagerProxy());
            return retList;
        }

        public override Dictionary<string, Type> RegisterCommandTypes(){
            return null;
        }

        /// <summary> 监听事件 </summary>
        public override List<string> ListenNotices(){
            // Every name here has a matching case in HandleNotices; a name added here without a
            // case is received but does nothing.
            var retList = new List<string>();
            retList.Add("audioplaymanagercmds_play_bgm");
            retList.Add("audioplaymanagercmds_play_fade_in_bgm");
            retList.Add("audioplaymanagercmds_mute_all");
            retList.Add("audioplaymanagercmds_unmute_all");
            retList.Add("audioplaymanagercmds_pause_bgm");
            retList.Add("audioplaymanagercmds_unpause_bgm");
            retList.Add("audioplaymanagercmds_pause_sound");
            retList.Add("audioplaymanagercmds_unpause_sound");
            retList.Add("audioplaymanagercmds_pause_audio");
            retList.Add("audioplaymanagercmds_unpause_audio");
            retList.Add("audioplaymanagercmds_stop_bgm");
            retList.Add("audioplaymanagercmds_set_bgm_volume");
            
            
            retList.Add("audioplaymanagercmds_check_audio");
            return retList;
        }

        /// <summary> 接收到事件 </summary>
        public override void HandleNotices(string name, object[] args){
            // Arguments are cast directly with no type checks, so a wrong type throws
            // InvalidCastException and a missing required argument throws
            // IndexOutOfRangeException.
            switch (name){
                case "audioplaymanagercmds_play_bgm":
                    var path = args[0].ToString();
                    // Example: args {"bgm/a", BgmAudioType.Battle} gives type Battle and isPause
                    // false, because the array has only two items.
                    BgmAudioType type1 = args.Length > 1 ? (BgmAudioType)args[1] : BgmAudioType.None;
                    var isPause = args.Length > 2 && (bool)args[2];
                    PlayBgm(path,type1,isPause);
                    break;
                case "audioplaymanagercmds_play_fade_in_bgm":
                    path = args[0].ToString();
                    var type = (BgmAudioType)args[1]; // 背景音乐
                    float inTimer = (float)args[2]; // 淡入时间
                    // Three to five arguments select the matching overload. Six or more match no
                    // case and play nothing, and fewer than three has already thrown at args[2].
                    switch (args.Length){
                        case 3:
                            PlayFadeInBgm(path,type,inTimer);
                            break;
                        case 4:
                            PlayFadeInBgm(path,type,inTimer,(float)args[3]);
                            break;
                        case 5:
                            PlayFadeInBgm(path,type,inTimer,(float)args[3],(bool)args[4]);
                            break;
                    }
                    break;
                case "audioplaymanagercmds_mute_all":
                    MuteAll();
                    break;
                case "audioplaymanagercmds_unmute_all":
                    UnMuteAll();
                    break;
                case "audioplaymanagercmds_pause_bgm":
                    // The optional first argument is the immediate flag, which defaults to false.
                    PauseBgm(args.Length > 0 ? (bool)args[0] : false);
                    break;
                case "audioplaymanagercmds_unpause_bgm":
                    UnPauseBgm();
                    break;
                case "audioplaymanagercmds_pause_sound":
                    PauseSound();
                    break;
                case "audioplaymanagercmds_unpause_sound":
                    UnPauseSound();
                    break;
                case "audioplaymanagercmds_pause_audio":
                    PauseAudio();
                    break;
                case "audioplaymanagercmds_unpause_audio":
                    UnPauseAudio();
                    break;
                case "audioplaymanagercmds_stop_bgm":
                    StopBgm();
                    break;
                case "audioplaymanagercmds_set_bgm_volume":
                    // args[0] is the target volume and args[1] is the fade duration in seconds.
                    ChangeBgmVol((float)args[0],(float)args[1]);
                    break;
                
                case "audioplaymanagercmds_check_audio":
                    // On other platforms this notification is ignored.
                    if (XPI.Sys.Info.IsIOSPlatform)
                        CheckAudio();
                    break;
            }
        }


        protected override void OnRegistered(){
            // The proxy is fetched here, so play and unmute calls that arrive before registration
            // would hit a null reference.
            _audioPlayManagerProxy = AppCore.Facade.GetProxy<AudioPlayManagerProxy>(AudioPlayManagerProxy.NAME);
            // The same handler is removed in OnRemoved, so the native callback does not outlive
            // the block.
            NativeCallbackInterface.RegisterHandler("RESTCALLBACK",RestCallback);
        }

        protected override void OnRemoved(){
            NativeCallbackInterface.UnRegisterHandler("RESTCALLBACK",RestCallback);
        }

        private void RestCallback(Babybus.Uno.BBJsonObject json){
            string back = json.AsString();
            Log.Info("bblog RESTCALLBACK: " + back);
            // Only "close" triggers the check. Any other value is only logged.
            switch (back){
                case "close":
                    CheckAudio();
                    break;
            }
        }

        /// <summary>
        /// Set by both play methods and read by UnMuteBgm to apply the current scene's mute setting
        /// again.
        /// </summary>
        private BgmAudio _currentBgm = null;
        /// <summary>
        /// Together with _pauseBgm, this records the music state at PauseAudio so UnPauseAudio can
        /// decide whether to resume the music.
        /// </summary>
        private bool _isBgmPaused = false;
        private AudioPlayManagerProxy _audioPlayManagerProxy = null;
        /// <summary>
        /// Kept so that a new volume fade can kill the one still running.
        /// </summary>
        private Tween _changeBgmVolTween = null;
        private string _pauseBgm = null;

        // 播放
        private async void PlayBgm(string path, BgmAudioType type,bool isPause){
            // Recorded before the await, so an unmute during loading already sees the new type.
            _currentBgm = new BgmAudio(type,path);
            Audio.Bgm.Mute = _audioPlayManagerProxy.ParentConfigIsMute(type);
            await  Audio.Bgm.PlayAsync(path,Token);
            // The music is loaded and started, then held paused until a later unpause.
            if (isPause)
                Audio.Bgm.Pause();
        }

        // 淡入播放
        private async void PlayFadeInBgm(string path, BgmAudioType type, float inTimer, float outTime = 1,
            bool isLoop = true){
            _currentBgm = new BgmAudio(type,path);
            Audio.Bgm.Mute = _audioPlayManagerProxy.ParentConfigIsMute(type);
            
            // Loops by default. It fades in over inTimer seconds, and outTime is passed on as the
            // fade-out time.
            await Audio.Bgm.PlayAsync(path,new PlayOptions(){Loop = isLoop,FadeOptions = new FadeOptions(inTimer,outTime,1f)},Token);
        }

        /// <summary>
        /// CharacterVoice is left untouched by both MuteAll and UnMuteAll.
        /// </summary>
        private void MuteAll(){
            Audio.Sound.Mute = true;
            Audio.Voice.Mute = true;
            MuteBgm();
        }

        private void UnMuteAll(){
            Audio.Sound.Mute = false;
            Audio.Voice.Mute = false;
            UnMuteBgm();
            // Unmuting also resumes the music, whatever paused it.
            UnPauseBgm();
        }

        private void PauseSound(){
            Audio.Sound.Pause();
        }

        private void UnPauseSound(){
            Audio.Sound.UnPause();
        }

        private void PauseBgm(bool immediate = false){
            Audio.Bgm.Pause(immediate);
        }

        private void UnPauseBgm(){
            Audio.Bgm.UnPause();
        }

        private void StopBgm(){
            Audio.Bgm.StopAll();
        }

        private void MuteBgm(){
            Audio.Bgm.Mute = true;
        }

        private void UnMuteBgm(){
            // Example: a current Battle track with BattleBgm false makes ParentConfigIsMute return
            // true, so the music stays muted. With no track recorded, the music is always unmuted.
            if (_currentBgm != null && _audioPlayManagerProxy.ParentConfigIsMute(_currentBgm.type)){
                Audio.Bgm.Mute = true;
            } else{
                Audio.Bgm.Mute = false;
            }
        }

        private void PauseAudio(){
            // Starts from the channel's flag, then is overridden by the current entry's IsPlaying
            // when that info exists. A playing track stores its key in _pauseBgm, for example key
            // "bgm/a" with _isBgmPaused false.
            _isBgmPaused = Audio.Bgm.IsPaused;
            if (Audio.Bgm.CurrentAudio != null){
                var audioKey = Audio.Bgm.CurrentAudio.Key;
                if (!string.IsNullOrEmpty(audioKey)){
                    var info = Audio.Bgm.GetInfo(audioKey);
                    if (info != null){
                        if(info.IsPlaying)_pauseBgm = audioKey; 
                        _isBgmPaused = !info.IsPlaying;
                    }
                }
            }

            Log.Info($"PauseAudio 暂停背景音乐!:{_isBgmPaused}", Color.magenta);
            // The immediate flag is passed so all four channels stop at once rather than fading.
            Audio.Bgm.Pause(true);
            Audio.CharacterVoice.Pause(true);
            Audio.Voice.Pause(true);
            Audio.Sound.Pause(true);
        }

        private void UnPauseAudio(){
            
            Log.Info($"UnPauseAudio 继续背景音乐!:{_isBgmPaused}===" +_pauseBgm, Color.magenta);
            // Music resumes if it was not paused before PauseAudio or a playing key was recorded.
            // Music the user had already paused stays paused.
            if (!_isBgmPaused || !string.IsNullOrEmpty(_pauseBgm)){
                Audio.Bgm.UnPause();
            }
            
            // Cleared so that a later PauseAudio on already paused music does not leave a stale
            // key that would resume it.
            _pauseBgm = string.Empty;
            Audio.CharacterVoice.UnPause();
            Audio.Voice.UnPause();
            Audio.Sound.UnPause();
        }

        /// <summary> 修改背景音乐音量 </summary>
        /// <param name="factor">要修改到的音量</param>
        /// <param name="time">需要的时间</param>
        private void ChangeBgmVol(float factor, float time){
            var  bgm =  Audio.Bgm.CurrentAudio;
            // The previous fade is killed even when no loaded music exists, in which case no new
            // fade starts.
            _changeBgmVolTween?.Kill();
            if (bgm != null && bgm.IsLoaded)
                _changeBgmVolTween = DOTween.To(() => Audio.Bgm.Volume, x => Audio.Bgm.Volume = x, factor, time)
                    .SetLink(bgm.Source.gameObject);
        }

        private async void CheckAudio(){
            // Polls every 0.1 s with no limit until some music exists.
            while (Audio.Bgm.CurrentAudio == null){
                await UniTask.DelaySeconds(0.1f).SuppressCancellationThrow();
            }
            var CurrentAudio = Audio.Bgm.CurrentAudio;
            if (Audio.Bgm.CurrentAudio == null){
                Log.Info("当前没有bgm正在播放, 取消检查");
                return;
            }
            // Stall check: it samples source.time, waits 0.1 s and samples again. Example: 12.30
            // then 12.30 is a stall, while 12.30 then 12.40 is normal playback.
            if (Audio.Bgm.CurrentAudio.IsPlaying){
                var audioSource = Audio.Bgm.CurrentAudio.Source;
                var playTime = audioSource.time;

                var result = await UniTask.DelaySeconds(0.1f).SuppressCancellationThrow();
                if (result){
                    Log.Info("检查被取消");
                } else if (audioSource != null && Audio.Bgm.CurrentAudio != null &&
                           audioSource == Audio.Bgm.CurrentAudio.Source && audioSource.isPlaying &&
                           audioSource.time - playTime <= 0.0001f){ // 正常播放音频, source的值修改延迟了大概1-2帧
                    Log.Error("-----音频播放出错, 强制激活音频----");
                    // Re-applying the current configuration restarts the audio output. The app is
                    // then told to reactivate its audio session.
                    AudioSettings.Reset(AudioSettings.GetConfiguration());
                    SendNotification("appcmd_set_audio_session_active");
                }

                audioSource = null;
            }
            else{
                Log.Info("当前没有bgm未在playing, 取消检查");
            }
        }
    }
    public class AudioPlayManagerProxy : BaseProxy{
        public const string NAME = "AudioPlayManagerProxy";

        public AudioPlayManagerProxy() : base("AudioPlayManagerProxy"){
        }

        private StorageBabyInfoProxy _babyInfoProxy = null;

        protected override void OnRegistered(){
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
        }

        protected override void OnRemoved(){
        }

        /// <summary>
        /// Returns the inverse of the stored flag, so a true flag means the music plays unmuted.
        /// Types not listed keep mute true, which returns false, so the music plays.
        /// </summary>
        public bool ParentConfigIsMute(BgmAudioType type){
            bool mute = true;
            switch (type){
                case BgmAudioType.None:
                    // None is read from the CheckpointBgm flag.
                    mute = _babyInfoProxy.CheckpointBgm;
                    break;
                case BgmAudioType.MapScene:
                    mute = _babyInfoProxy.MapSceneBgm;
                    break;
                case BgmAudioType.Battle:
                    mute = _babyInfoProxy.BattleBgm;
                    break;
                case BgmAudioType.Training:
                    mute = _babyInfoProxy.TrainingBgm;
                    break;
                case BgmAudioType.AdvanceReading:
                    mute = _babyInfoProxy.StoryReadingBgm;
                    break;
                case BgmAudioType.Homeland:
                    mute = _babyInfoProxy.HomelandBgm;
                    break;
                case BgmAudioType.AgeReading:
                    mute = _babyInfoProxy.PoemBgm;
                    break;
            }
            return !mute;
        }
    }

    /// <summary>
    /// Pairs the scene type with the path passed in as key.
    /// </summary>
    public class BgmAudio{
        public BgmAudioType type;
        public string audioKey;

        public BgmAudio(BgmAudioType type, string key){
            this.type = type;
            this.audioKey = key;
        }
    }
}
