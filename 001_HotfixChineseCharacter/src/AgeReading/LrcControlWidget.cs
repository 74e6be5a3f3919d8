/*
 * Loads and shows the lyrics for the selected audio item. ShowAudioInfo gets the audio's detail
 * data from the common proxy's cache or, if it is not there, from a server request. It then
 * downloads the lyric text, parses it into a poem and hands that to the roll widget to play. If
 * the lyric URL is empty, or the download, the parse or the request fails, HideLrc shows the audio
 * name as the title instead and invokes the hide callback. Timing comes from outside through
 * UpdateLyrics and LocateLyrics, which forward to the roll widget. Init must run first, because it
 * wires the view, the proxies and the callbacks and creates the roll widget.
 */
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;
using X = XPI;
using TMPro;
using App.Main;
namespace Hotfix.ChineseCharacter.AgeReading
{
    public class LrcControlWidget : BaseWidget
    {
        private UI_Wnd_ARAudioPlayViewView _view; //界面
        private AgeReadingProxy _ageReadingProxy;
        private AgeReadingCommonProxy _ageReadingCommonProxy;
        private NetworkMessageProxy _networkMessageProxy;
        /// <summary>
        /// Together with _audioInfo this decides whether ShowAudioInfo can reuse what is already
        /// loaded instead of fetching again.
        /// </summary>
        private AlbumAudioData _audioData; //当前播放的音频
        private AudioInfoData _audioInfo; //当前播放语音详细信息

        private LrcRollWidget _lrcRollWidget; //歌词滚动窗口
        private AudioClip _nameClip; //名称语音

        private System.Action _playLrcCallback;
        private System.Action _hideLrcCallback;

        /// <summary>
        /// Compared against realtimeSinceStartup in GetAudioCallback: a title voice arriving more
        /// than 3 seconds after this value is not played.
        /// </summary>
        private float _startTime; //开始播放的时间

        /// <summary>
        /// Album of the latest ShowAudioInfo call; GetAudioInfo drops server replies whose album no
        /// longer matches it.
        /// </summary>
        private string _albumID;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="view">界面</param>
        /// <param name="ageProxy">年龄分级阅读数据</param>
        /// <param name="networkProxy"></param>
        /// <param name="lrcAction">歌词显示完成回调</param>
        /// <param name="hideLrcAction">隐藏歌词回调</param>
        public void Init(UI_Wnd_ARAudioPlayViewView view, AgeReadingProxy ageProxy, NetworkMessageProxy networkProxy,System.Action lrcAction,System.Action hideLrcAction)
        {
            _view = view;
            _ageReadingProxy = ageProxy;
            // Taken from the facade by name rather than passed in; it caches AudioInfoData keyed
            // by audio ID and album ID (see GetAudioInfoSuccess).
            _ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
            _networkMessageProxy = networkProxy;
            _playLrcCallback = lrcAction;
            _hideLrcCallback = hideLrcAction;
            // The roll widget is bound to the lyric area child of LrcObj; the forwarding methods
            // below guard it with ?. in case it was never created.
            _lrcRollWidget = AddWidget<LrcRollWidget>(_view.LrcObj.transform.Find("歌词区"));
            // The title starts hidden; only HideLrc shows it again.
            HideTitle();
        }

        public void ReState()
        {
            HideTitle();
            _view.Title_TextMeshProUGUI.text = "";
            // Clearing the info makes the next ShowAudioInfo for the same data reload the lyrics
            // instead of taking the reuse branch.
            _audioInfo = null;
            // isClear is true here, so every word slot is blanked as well as restyled.
            _lrcRollWidget.SetLyricsDefaultState(false, true);
        }

        public void PlayTitleAudio()
        {
        }

        public void ShowAudioInfo(AlbumAudioData data,string albumID)
        {
            _albumID = albumID;
            //如果在同一个歌单中 避免重复下载
            if (_audioData == data && _audioInfo != null)
            {
                //再次显示 重新播放歌词
                SetLrcInfo();
                return;
            }
            _audioData = data;
            //从当前数据中查找音频信息
            var info = _ageReadingCommonProxy.GetAudioInfoData(_audioData.audioID, albumID);
            if (info != null)
            {
                _audioInfo = info;
                SetLrcInfo();
                return;
            }
            //请求服务器
            GetAudioInfo(data.audioID,albumID);
        }

        /// <summary>
        /// 播放歌词
        /// </summary>
        private void SetLrcInfo()
        {
            LoadLrc();
        }

        /// <summary>
        /// 加载歌词
        /// </summary>
        async void LoadLrc()
        {
            // No lyric URL means there are no lyrics to show, so fall back to the title.
            if (_audioInfo.lrcUrl.IsNullOrEmpty())
            {
                HideLrc();
                return;
            }
            try
            {
                var text = await _ageReadingProxy.GetFileText(_audioInfo.lrcUrl);
                // The widget may have been disposed during the await; stop before touching the
                // view.
                if (IsDisposed)
                {
                    return;
                }
                GetLrcCallback(text);
            }
            catch (System.Exception e)
            {
                X.Log.Info(e.Message);
                HideLrc();
                // Sends the toast notification so the user sees that the subtitles failed to load.
                AppCore.Facade.SendNotification("appcmd_skip_show_toast","字幕加载失败");
            }
        }
        
        /// <summary>
        /// 获取歌词文件成功
        /// </summary>
        /// <param name="text"></param>
        void GetLrcCallback(string text)
        {
            if (text.IsNullOrEmpty())
            {
                //加载失败
                AppCore.Facade.SendNotification("appcmd_skip_show_toast","字幕加载失败");
                HideLrc();
                return;
            }
            try
            {
                //生成对象
                var lrcPoem = (ArPoemData)BBJson.Deserialize(text).To(typeof(ArPoemData));

                //对象解析
                var playLrc = new ArPoemPlayData(lrcPoem);

                //设置歌词面板
                _view.LrcTitle_TextMeshProUGUI.text = "《" + lrcPoem.title + "》"; //书名
                _view.Author_TextMeshProUGUI.text = "(" + lrcPoem.dynasty + ")" + lrcPoem.author; //作者
                _view.Translation_RectTransform.anchoredPosition3D = Vector3.zero;
                // The translation is wrapped in a TextMeshPro rich-text color tag.
                _view.Translation_TextMeshProUGUI.text = "<color=#C7A97AFF>" +  lrcPoem.translation + "</color>"; //翻译

                //进行诗句滚动
                _lrcRollWidget.PlayPoem(playLrc);
                
                //执行回调
                _playLrcCallback?.Invoke();
                
                //隐藏标题
                _view.Title.SetActive(false);
            }
            catch (System.Exception e)
            {
                X.Log.Info("歌词解析错误", Color.red);
                X.Log.Info(e);
                HideLrc();
            }
        }

        /// <summary>
        /// 隐藏歌词
        /// </summary>
        private void HideLrc()
        {
            _view.Title.SetActive(true);
            // Needs _audioData to be set; the name is shortened by SetTitle.
            SetTitle(_audioData.audioName);
            _hideLrcCallback?.Invoke();
        }
        
        /// <summary>
        /// 隐藏标题
        /// </summary>
        private void HideTitle()
        {
            _view.Title.SetActive(false);
        }
        
        /// <summary>
        /// 更新歌词
        /// </summary>
        /// <param name="time">时间 秒</param>
        public void UpdateLyrics(float time)
        {
            // Forwards the playback time in seconds; a no-op if the roll widget does not exist.
            _lrcRollWidget?.UpdateLyrics(time);
        }
        
        /// <summary>
        /// 定位到对应的时间
        /// </summary>
        /// <param name="time"></param>
        public void LocateLyrics(float time)
        {
            _lrcRollWidget?.LocateLyrics(time);
        }

        /// <summary>
        /// 歌词重置
        /// </summary>
        public void SetLyricsDefaultState()
        {
            _lrcRollWidget?.SetLyricsDefaultState(false, false);
        }

        /// <summary>
        /// 关闭歌词
        /// </summary>
        public void StopChange()
        {
            _lrcRollWidget?.StopChange();
            // Stopping the lyrics also frees any loaded title clip.
            ReleaseAudio();
        }

        /// <summary>
        /// 清除音频
        /// </summary>
        void ReleaseAudio()
        {
            if(_nameClip == null)
            {
                return;
            }
            // The clip is unloaded and destroyed, then nulled, so a second call returns at the
            // null check.
            _nameClip.UnloadAudioData();
            Object.Destroy(_nameClip);
            _nameClip = null;
        }
        
        protected LrcControlWidget(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// 设置标题
        /// </summary>
        /// <param name="title"></param>
        private void SetTitle(string title)
        {
            // Example: a 30-character name becomes its first 24 characters plus "...", 27
            // characters in all; a name of exactly 25 characters is kept whole.
            _view.Title_TextMeshProUGUI.text = title.Length>25?title.Substring(0,24)+"...":title;
        }

        /// <summary>
        /// 播放标题
        /// </summary>
        async void PlayTitle()
        {
            // Nothing to load without info or a title sound URL.
            if (_audioInfo == null||_audioInfo.nameSoundUrl.IsNullOrEmpty())
            {
                //因为异步加载音频 如果加载失败会导致逻辑走不到播放歌词部分
                return;
            }
            try
            {
                //清除音频
                ReleaseAudio();
                //加载剧本语音 非标准
                _nameClip = await _ageReadingProxy.resourceUtilityProxy.GetServerAudio(_audioInfo.nameSoundUrl, "");
                //打断
                if (IsDisposed)
                {
                    return;
                }
                GetAudioCallback( _nameClip);
            }
            catch (System.Exception e)
            {
                X.Log.Error(e.Message);
            }
        }

        /// <summary>
        /// 获取音频回调
        /// </summary>
        /// <param name="clip"></param>
        private void GetAudioCallback(AudioClip clip)
        {
            if (clip == null)
            {
                X.Log.Info("未加载到音频");
                return;
            }
            clip.name = "标题：" + _audioData.audioName;
            // Example: _startTime 10 and now 13.5 gives 3.5 > 3, so the clip is dropped rather
            // than played over the content audio.
            if (Time.realtimeSinceStartup - _startTime > 3)
            {
                X.Log.Info("bblog 标题语音加载时长超过3秒 不播放，防止跟内容语音撞在一起");
                return;
            }
            Audio.Voice.Play(_audioData.audioName, clip);
        }

        /// <summary>
        /// 请求音频信息
        /// </summary>
        /// <param name="audioID"></param>
        /// <param name="albumID"></param>
        private void GetAudioInfo(string audioID,string albumID)
        {
            var request = new GetAudioInfoRequest
            {
                audioID = audioID,
                albumID = albumID,
            };
            _networkMessageProxy.SendAudioMessage(request, data =>
            {
                //已切换到其他音频 丢弃旧的返回
                if (_audioData == null || _audioData.audioID != audioID || _albumID != albumID)
                {
                    return;
                }
                GetAudioInfoSuccess(data);
            },GetAudioInfoFail);
        }

        /// <summary>
        /// 获取音频信息接口错误回调
        /// </summary>
        /// <param name="code"></param>
        /// <param name="msg"></param>
        private void GetAudioInfoFail(string code, string msg)
        {
            // Returns after dispose so the view is not touched.
            if (IsDisposed)
            {
                return;
            }
            X.Log.Error("获取音频信息报错："+code+" "+msg);
            HideLrc();
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", "字幕获取失败：" + code + "-" + msg);
        }

        /// <summary>
        /// 获取音频信息成功回调
        /// </summary>
        /// <param name="data"></param>
        private void GetAudioInfoSuccess(BBJsonObject data)
        {
            if (IsDisposed)
            {
                return;
            }
            // Info built from the reply is cached under audio and album, so a later ShowAudioInfo
            // for the same pair takes the cache branch.
            _audioInfo = new AudioInfoData(data);
            _ageReadingCommonProxy.SetAudioInfo(_audioData.audioID,_albumID,_audioInfo);
            SetLrcInfo();
        }
    }
}
