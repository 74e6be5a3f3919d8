/*
 * Runs the spinning-CD audio player panel. It loads a cover texture and a server audio clip for
 * one track, plays, pauses and stops them, and switches the CD, needle and lyric objects between
 * layouts. Init must run before the other methods because it caches the view, the proxies and the
 * base positions that later layout changes are offset from. PlayAudio starts two separate async
 * loads. A successful audio load sets loadState to 1 and calls the play callback. A failed one
 * sets it to -1 with a message that CheckPlayError can show again later. The widget owns the
 * loaded clip and texture and destroys them when they are replaced or unloaded.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// Cd控制Widget
    /// </summary>
    public class CDControlWidget : BaseWidget
    {
        private UI_Wnd_ARAudioPlayViewView _view;
        private AgeReadingProxy _ageReadingProxy;
        private AgeReadingCommonProxy _ageReadingCommonProxy;
        private NetworkMessageProxy _networkMessageProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private Tweener _cdTweener;
        //光碟针原始位置
        private Vector3 _originGuangDieZhen;
        //光碟针目标位置
        private Vector3 _targetGDZ;
        private Vector3 _gDZLrcPos;

        //CD原始位置
        private Vector2 _originCD;
        //CD目标位置
        private Vector2 _cdLrcPos;
        //歌词原始位置
        private Vector3 _originLrc;

        private AlbumAudioData _audioData;
        private AudioDownloadData _infoData;
        private string _albumId;
        private string _albumName;
        //播放器
        private AudioSource _audioSource;
        //audio播放时长
        private float _audioLength;
        public float AudioLength => _audioLength;
        private Action _playCallback;
        private AudioClip _currentClip;
        private Texture2D _texture;
        private bool _isShowDownloadView;
        // 0未加载完成 1已加载完成 -1播放失败
        public int loadState;
        private Action _exitWaitCallback;
        private string _errorMsg;
        
        //当前显示的CD样式
        private int _showType;//0 默认 1 仅播放 2 歌词
        //是否显示CD
        private bool _isShowCd;
        
        protected override void Initialize()
        {
            base.Initialize();
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            _ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>(AgeReadingCommonProxy.NAME);
        }
        
        public void Init(UI_Wnd_ARAudioPlayViewView view, AgeReadingProxy ageProxy, NetworkMessageProxy networkProxy, Action play)
        {
            _view = view;
            _ageReadingProxy = ageProxy;
            _networkMessageProxy = networkProxy;
            _playCallback = play;
            _originGuangDieZhen = _view.Guang_die_zhen.transform.localPosition;
            // The needle's default position is 507 units to the right of where it starts.
            // ShowDefault moves it there.
            _targetGDZ = _originGuangDieZhen + new Vector3(507, 0, 0);
            _originCD = _view.CD_RectTransform.anchoredPosition;
            // The lyric layout shifts the CD, the needle and the lyrics up by 55 units from their
            // original positions.
            _cdLrcPos = _originCD + new Vector2(0, 55);
            _gDZLrcPos = _originGuangDieZhen + new Vector3(0, 55, 0);
            _originLrc = _view.LrcObj.transform.localPosition;
            _audioSource = _view.Audio_AudioSource;
        }
        
        /// <summary>
        /// 重置
        /// </summary>
        public void ReState()
        {
            // Killing and nulling the rotation tween makes the next SetPlay build a fresh one from
            // the current transform.
            if (_cdTweener != null)
            {
                _cdTweener.Kill();
                _cdTweener = null;
            }
            SetCDEffect(false);
            _view.CoverImage_RawImage.texture = null;
            _currentClip = null;
            _infoData = null;
            _view.Audio_AudioSource.clip = null;
            _view.Guang_die_zhen.transform.DOKill();
            _cdMoveTweener?.Kill();
            
            loadState = 0;
        }
        
        #region 播放控制

        /// <summary>
        /// 播放
        /// </summary>
        public void SetPlay()
        {
            if (_cdTweener == null)
            {
                // One full clockwise turn every 12 seconds, looping forever at constant speed.
                // SetLink ties the tween to the CD object so DOTween kills it when that object is
                // destroyed. Later calls only resume it.
                _cdTweener = _view.CD_RectTransform.DOLocalRotate(new Vector3(0, 0, -360), 12, RotateMode.FastBeyond360)
                    .SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear).SetLink(_view.CD);
            }
            else
            {
                _cdTweener.Play();
            }
            SetCDEffect(true);
            // SetPlay can run before the clip has loaded. In that case only the CD spins and shows
            // its effect. AddHistoryData reads _audioData, so PlayAudio must already have been
            // called.
            if(_currentClip != null)
            {
                _audioSource.Play();
            }
            AddHistoryData();
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void SetStop()
        {
            // Stops only the audio. The rotation tween and the CD effect keep their current state.
            if(_audioSource.isPlaying)
            {
                _audioSource.Stop();
            }
        }

        /// <summary>
        /// 暂停
        /// </summary>
        public void SetPause()
        {
            _cdTweener?.Pause();
            SetCDEffect(false);
            if(_audioSource.isPlaying)
            {
                _audioSource.Pause();
            }
        }
        
        /// <summary>
        /// 下一个状态
        /// </summary>
        public void SetNextState()
        {
            _cdTweener?.Pause();
            SetCDEffect(false);
            // The current clip is destroyed here, so playback needs a new PlayAudio call before it
            // can resume.
            ReleaseAudio();
            _view.Audio_AudioSource.clip = null;
        }
        
        /// <summary>
        /// 设置是否显示下载页面顺便关闭CDEffect
        /// </summary>
        /// <param name="isShow"></param>
        public void SetOpenDownloadView(bool isShow)
        {
            _isShowDownloadView = isShow;
            SetCDEffect(!isShow);
        }
        
        public void SetCDEffect(bool isShow)
        {
            //如果是下载页面正在显示
            if (_isShowDownloadView && isShow)
            {
                return;
            }
            _view.CDEffect.SetActive(isShow);
        }
        #endregion

        /// <summary>
        /// 播放音频
        /// </summary>
        /// <param name="albumAudioData"></param>
        /// <param name="audioDownloadData"></param>
        /// <param name="albumId"></param>
        /// <param name="albumName"></param>
        /// <param name="exitWaitCallback"></param>
        public void PlayAudio(AlbumAudioData albumAudioData, AudioDownloadData audioDownloadData, string albumId, string albumName, Action exitWaitCallback)
        {
            _exitWaitCallback = exitWaitCallback;
            loadState = 0;
            _currentClip = null;
            _audioLength = 0;
            _albumId = albumId;
            _albumName = albumName;
            // Starts the cover load without waiting. It finishes on its own, apart from the audio
            // load.
            LoadCDImage(albumAudioData.coverUrl, albumAudioData.audioName);
            _audioData = albumAudioData;
            _infoData = audioDownloadData;
            StartCheckAudio();
        }

        private async void StartCheckAudio()
        {
            // With no URL there is nothing to fetch, so the load fails straight away through
            // PlayEnd.
            if(_infoData?.urlList == null || _infoData.urlList.Length == 0 )
            {
                PlayEnd("没有音频地址数据");
                _exitWaitCallback?.Invoke();
                return;
            }

            #region 网络状态判断（所有介质一样使用的网络判断）
            //1. 获取可用磁盘空间大小，如果为空提示空间不足
            if (!Sys.Info.HasFreeDiskSpace)    
            {
                // Unlike PlayEnd, this early exit opens a dialog instead of a toast and sends no
                // analytics event.
                loadState = -1;
                _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                AppCore.UI.Show(UIs.WndParentTip);
                _exitWaitCallback?.Invoke();
                return;
            }
            //2. 如果没有网络或者不存在缓存数据，弹出联网弹窗
            if(  !_networkStatusProxy.CheckNetworkConnected() &&
                 !_ageReadingProxy.CheckServerAudioCache(_infoData.urlList[0], _infoData.fileMD5))
            {
                // Being offline only blocks playback when the first URL has no cached copy
                // matching the MD5. Cached audio still plays offline.
                loadState = -1;
                _ageReadingCommonProxy.SetNetDisState(MediaNetDisState.获取媒体信息);
                AppCore.UI.Show(UIs.WndNetwork);
                _exitWaitCallback?.Invoke();
                return;
            }
            #endregion
            
            try
            {
                // Only the first URL is used. The widget may be destroyed during the download, so
                // the check after the await returns without touching the view. The exit callback
                // is not called in that case.
                AudioClip clip = await _ageReadingProxy.resourceUtilityProxy.GetServerAudio(_infoData.urlList[0],
                    _infoData.fileMD5, true);
                if(IsDisposed)
                {
                    return;
                }
                GetAudioCallback(clip);
                _exitWaitCallback?.Invoke();
            }
            catch (Exception e)
            {
                Log.Info(e.Message);
                PlayEnd("音频加载异常");
            }
        }

        /// <summary>
        /// 音频加载回调
        /// </summary>
        private void GetAudioCallback(AudioClip clip)
        {
            if(clip == null)
            {
                Log.Info("未加载到音频");
                PlayEnd("未加载到音频");
                return;
            }

            // The clip is named after the track.
            clip.name = _audioData.audioName;

            _audioLength =  clip.length;
            SetAudioClip(clip);
            // The length is cut down to whole seconds. For example, 125.7 s shows as "02:05".
            _view.EndTime_TextMeshProUGUI.text = GetTimeString((int)_audioLength);
        }

        private void SetAudioClip(AudioClip clip)
        {
            // Any playing audio is stopped, and the previous clip is destroyed, before the new
            // clip takes its place.
            loadState = 1;
            if(_audioSource.isPlaying)
            {
                _audioSource.Stop();
            }
            ReleaseAudio();
            _audioSource.clip = clip;
            _currentClip = clip;
            _playCallback?.Invoke();
        }

        /// <summary>
        /// 播放失败
        /// </summary>
        private void PlayEnd(string msg)
        {
            _errorMsg = msg;
            loadState = -1;
            Log.Info("bblog 播放失败：" + msg);
            var audioID = "未获取到";
            var audioName = "未获取到";
            if (_audioData!=null)
            {
                audioID = _audioData.audioID;
                audioName = _audioData.audioName;
            }
            // Reports the failure for analytics, using placeholder IDs if no track data was set.
            _ageReadingProxy.sharjahEvent.SendAgeReadPlay(_albumId, _albumName, audioID, audioName, "失败", msg);
            // When online, the message is shown as a toast. When offline, the network window opens
            // instead.
            if (_networkStatusProxy.CheckNetworkConnected())
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", msg);
            }
            else
            {
                AppCore.UI.Show(UIs.WndNetwork);
            }
            _exitWaitCallback?.Invoke();
        }
        
        /// <summary>
        /// 检测是否加载异常
        /// </summary>
        /// <returns></returns>
        public bool CheckPlayError()
        {
            if (loadState == -1)
            {
                // Shows the message stored by PlayEnd again, so a later attempt to play explains
                // why nothing happens.
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", _errorMsg);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 记录历史数据
        /// </summary>
        private void AddHistoryData()
        {
            // The entry is marked as needing VIP only when both the track and the album check say
            // so.
            _ageReadingProxy.AddReadHistoryData(new ReadHistoryData(AgeReadingProxy.PlayModuleType.音频, _audioData.audioName, _albumId, _albumName,
                        _audioData.audioID, _audioData.coverUrl, _audioData.CheckIsNeedVip() && _ageReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_albumId)),
                true, true);
        }

        /// <summary>
        /// 卸载音频数据
        /// </summary>
        public void Unload()
        {
            // Audio must stop before ReleaseAudio destroys the clip that is playing.
            SetStop();//需要先停止播放
            ReleaseAudio();
            ReleaseTexture();
            _isShowCd = false;
            _showType = 0;
        }

        /// <summary>
        /// 卸载音频
        /// </summary>
        private void ReleaseAudio()
        {
            _audioSource.clip = null;
            if (_currentClip == null)
            {
                return;
            }
            // The clip belongs to this widget, so its data is unloaded and the object is
            // destroyed, not just dereferenced.
            _currentClip.UnloadAudioData();
            Object.Destroy(_currentClip);
            _currentClip = null;
        }

        /// <summary>
        /// 卸载图片
        /// </summary>
        private void ReleaseTexture()
        {
            if (_view != null)
            {
                _view.CoverImage_RawImage.texture = null;
            }
            if(_texture != null)
            {
                // Destroys the cover texture owned by this widget after the RawImage has stopped
                // using it.
                Object.Destroy(_texture);
            }
            _texture = null;
        }

        protected CDControlWidget(Transform trans) : base(trans){}

        public void HideCD()
        {
            _view.CD.SetActive(false);
            _view.Guang_die_zhen.SetActive(false);
            _view.LrcObj.SetActive(false);
        }

        /// <summary>
        /// Applies whichever layout was last requested. SetOnlyPlay or SetLrcPlay called while the
        /// CD is hidden only record the type, and this call applies it.
        /// </summary>
        public void ShowCD()
        {
            _isShowCd = true;
            if (_showType == 1)
            {
                SetOnlyPlay();
            }
            else if (_showType == 2)
            {
                SetLrcPlay();
            }
            else
            {
                ShowDefault();
            }
        }

        private string GetTimeString(int timeLength)
        {
            if (timeLength <= 0)
            {
                return "00:00";
            }
            // Minutes do not wrap into hours. For example, 3725 s shows as "62:05".
            return string.Format("{0:00}:{1:00}", timeLength / 60, timeLength % 60);
        }

        public void SetOnlyPlay()
        {
            _showType = 1;
            if(!_isShowCd)
            {
                return;
            }
            ShowDefault();
        }

        private void ShowDefault()
        {
            _view.CD.SetActive(true);
            _view.Guang_die_zhen.SetActive(true);
            _view.LrcObj.SetActive(false);
            // The default layout puts the CD at anchored position zero rather than its cached
            // original position.
            _view.CD_RectTransform.anchoredPosition = Vector2.zero;
            _view.Guang_die_zhen.transform.localPosition = _targetGDZ;
        }

        public void SetLrcPlay()
        {
            _showType = 2;
            if(!_isShowCd)
            {
                return;
            }

            // Applies the lyric-layout offsets of 55 units measured from the positions cached in
            // Init.
            _view.LrcObj.transform.localPosition = _originLrc + new Vector3(0, 55, 0);
            _view.CD_RectTransform.anchoredPosition = _originCD + new Vector2(0, 55);
            _view.Guang_die_zhen.transform.localPosition = _originGuangDieZhen + new Vector3(0, 55, 0);
            
            _view.CD.SetActive(true);
            _view.Guang_die_zhen.SetActive(true);
            _view.LrcObj.SetActive(true);
        }

        private Tweener _cdMoveTweener;


        private async void LoadCDImage(string url, string name)
        {
            var texResult = await _ageReadingProxy.ageReadingCommonProxy.LoadServerTexture(url, name);
            // If the widget was disposed during the load, the new texture is destroyed instead of
            // being shown. Otherwise the old texture is destroyed and the new one replaces it.
            if (IsDisposed)
            {
                //Widget已被销毁,这里只释放资源
                ReleaseTexture();
                if (texResult != null)
                {
                    Object.Destroy(texResult);
                }
                return;
            }
            ReleaseTexture();
            _view.CoverImage_RawImage.texture = texResult;
            _texture = texResult;
        }
    }
}
