/*
 * Drives a picture-book loading overlay. It checks whether the book's assets must be downloaded,
 * starts that download, and meanwhile plays a mask-dissolve animation, a looping dots animation
 * and a progress bar while the book's title audio is fetched and read aloud. StartLoading, or the
 * download-start callback, launches PlayLoadingMask. That coroutine waits until FinishLoading
 * clears _isInLoading and the title reading ends, then fills the bar and fires the loading-end
 * callback once. _deltaPosX is set only by InitProgressData, so the bar moves only after that
 * call. ResetLoadingCor, run on hide and close, stops both coroutines and restores the visuals.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Audio = XPI.Aud;
using XAudio = XPI.Aud;
using Babybus.Evo.ScreenAdapter;
#pragma warning disable CS1591

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 国学绘本加载提示
    /// </summary>
    public class ArBookLoadingControlWidget:BaseWidget
    {
        private AgeReadingProxy _ageReadingProxy;
        private AgeReadingCommonProxy _ageReadingCommonProxy;
        private ArNormalClickBaseWidget _closeButton;
        private DownloadPicBookTool _downloadPicBookTool;
        private System.Action _downloadSuccessCallback;
        private System.Action<bool> _closeCallback;
        private System.Action _loadingEndCallback;
        /// <summary>
        /// Owner object for every coroutine and timeout this widget registers; it is created in
        /// Initialize and disposed in OnDispose.
        /// </summary>
        private ISObject _refSObject;
        
        
        // 当前选中目录
        private int _currentCheckIndex;
        /// <summary>
        /// Album and book identifiers from CheckIsNeedDownload, used for the detail key and the
        /// failure event.
        /// </summary>
        private string _albumId;
        private string _albumName;
        private string _id;
        /// <summary>
        /// Key "albumId-id", for example "12-5", used to look up detail data and to play the title
        /// voice.
        /// </summary>
        private string _detailKey;
        private PictureBookDetailServerResult _bookDetail;
        private ITimeHandler _playSoundHandler;
        /// <summary>
        /// True from the start of PlaySound until the title finishes, fails to load or times out;
        /// PlayLoadingMask and LoopShowWord wait on it.
        /// </summary>
        private bool _isInReadingName;
        private AudioClip _nameClip;

        #region 加载动画相关参数

        private ILRSCoroutine.CoroutineID _loadingMaskCor;
        private ILRSCoroutine.CoroutineID _loadingLoopWord;
        /// <summary>
        /// True while PlayLoadingMask is waiting for loading to finish; StartLoading and
        /// StartDownload start no second mask while it is set.
        /// </summary>
        private bool _isInLoading;

        // 是否需要等待加载,否则会再加载！
        private bool _isNeedWaitLoading;
        
        /// <summary>
        /// Download steps counted into the bar; zero makes the pop-in show load progress instead of
        /// download progress.
        /// </summary>
        private int _downloadCount;
        private Material _loadingMaterial;
        private GameObject _character;
        private Transform _textTrans;
        private GameObject[] _pointObjs;
        
        // 进度条相关
        private GameObject _progress;
        private TMP_Text _progressText;
        private RectTransform _fillRectTrans;
        private int _maxCount;
        private int _currentIndex;
        
        // 从-853～0 从0-～853
        private float _oriPosX=-853f;
        private float _currentPosX=-853f;
        private float _moveLength = 853f;
        
        /// <summary>
        /// Target X for a full bar, used by CompleteProgress and, less 3, when UpdateProgress
        /// reaches _maxCount.
        /// </summary>
        private float _endPosX;

        /// <summary>
        /// Fill distance per counted step, 853 / _maxCount.
        /// </summary>
        private float _deltaPosX;

        #endregion


        #region 组件声明周期方法
        /// <summary>
        /// 组件初始化，相当于构造方法
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _closeButton=AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("ReferSafeArea/Back",transform).transform);
            // The back button silences every voice and reports an unsuccessful close.
            _closeButton.SetClickCallback(()=>
            {
                Audio.Voice.StopAll();
                OnCloseCallback(false);
            });
            
            _downloadPicBookTool = AddWidget<DownloadPicBookTool>(BaseView.FindObject("DownloadTool", transform).transform);
            
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            _ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
            _refSObject = new SObjectInternal();
        }
        
        /// <summary>
        /// 组件被释放时，清理数据及引用
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            // Disposes the owner used for this widget's coroutines and timeout, then frees any
            // cached title clip.
            _refSObject?.Dispose();
            ReleaseAudioAssets();
        }

        #endregion

        #region 对外方法

        public void SetCurrentCheckIndex(int currentCheckIndex)
        {
            // A new check index makes progress updates tagged with a lower index be ignored, and
            // the bar is reset to empty.
            _currentCheckIndex = currentCheckIndex;
            ResetProgressData();
        }

        public void SetCallback(System.Action<bool> closeCallback,System.Action downloadSuccessCallback)
        {
            _closeCallback = closeCallback;
            _downloadSuccessCallback = downloadSuccessCallback;
        }
        /// <summary>
        /// Discards the previous download tool and builds a fresh one for this book. Returns false
        /// when the assets are already downloaded. Otherwise it starts the download with the three
        /// listeners below and returns true.
        /// </summary>
        public bool CheckIsNeedDownload(PictureBookDetailServerResult bookDetail, string albumId, string albumName, string id)
        {
            if(_downloadPicBookTool!=null)
            {
                _downloadPicBookTool.StopDownload();
                _downloadPicBookTool.Dispose(false);
            }
            _downloadPicBookTool = AddWidget<DownloadPicBookTool>(BaseView.FindObject("DownloadTool", transform).transform);
            _albumId = albumId;
            _albumName = albumName;
            _id = id;
            _detailKey = _albumId + "-" + _id;
            _bookDetail = bookDetail;

            _downloadPicBookTool.Init(bookDetail,albumId,id);
            if(_downloadPicBookTool.GetIsDownload())
            {
                return false;
            }
            
            _downloadPicBookTool.Download(StartDownload,OnDownloading,FinishDownload);
            return true;
        }

        public void LoadAudioFail()
        {
            _downloadPicBookTool?.DeleteAudio();
        }
        
        /// <summary>
        /// The callback is always replaced, but the mask coroutine starts only when none is
        /// waiting. With isTheSame, the coroutine clears _isInLoading itself after its one-second
        /// wait, so no FinishLoading call is needed.
        /// </summary>
        public void StartLoading(System.Action loadingEndCallback,bool isTheSame = false)
        {
            _loadingEndCallback=loadingEndCallback;
            XPI.Log.Info($"111开始加载  _isInLoading:{_isInLoading}");
            if(!_isInLoading)
            {
                _loadingMaskCor = SGlobal.CurrentScene.Coroutine.Add(_refSObject, PlayLoadingMask(isTheSame));
            }
            XPI.Log.Info($"222开始加载  _isInLoading:{_isInLoading}");

            
        }

        public void UpdateLoading()
        {

        }
        
        /// <summary>
        /// Releases the wait loop in PlayLoadingMask; the bar then completes once the title reading
        /// also ends.
        /// </summary>
        public void FinishLoading()
        {
            _isInLoading = false;
            XPI.Log.Info("加载完成！！");
        }
        #endregion

        #region 下载监听
        
        /// <summary>
        /// 开始下载回调
        /// </summary>
        void StartDownload()
        {
            XPI.Log.Info($"111开始下载  _isInLoading:{_isInLoading}");
            // The same guard as StartLoading, without isTheSame, so this mask waits for
            // FinishLoading.
            if(!_isInLoading)
            {
                _loadingMaskCor = SGlobal.CurrentScene.Coroutine.Add(_refSObject, PlayLoadingMask());
            }            
            XPI.Log.Info($"222开始下载  _isInLoading:{_isInLoading}");
        }

        /// <summary>
        /// 下载进度
        /// </summary>
        void OnDownloading(float progress)
        {
        }

        /// <summary>
        /// 下载完成回调
        /// </summary>
        void FinishDownload(bool isSuccess, string msg,string exceptMsg)
        {
            XPI.Log.Info($"下载完成！ 状态isSuccess：{isSuccess}");

            // On success only the success callback runs; the overlay stays open for the caller to
            // continue.
            if(isSuccess)
            {
                _downloadSuccessCallback?.Invoke();
                return;
            }

            // A toast is shown for every failure message except the insufficient-space one.
            if (msg != "设备空间不足")
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast",msg);
            }
            // Placeholder name for the failure event when no book detail was given.
            string audioName="未获取到";
            if (_bookDetail != null)
            {
                 audioName = _bookDetail.audioInfo.audioName;
            }
            
            
            // Reports the failure with the message and exception text joined, then closes
            // unsuccessfully.
            _ageReadingProxy.sharjahEvent.SendAgeReadPlay(_albumId, _albumName, _id, audioName, "失败",msg+exceptMsg);
            OnCloseCallback(false);
        }
        #endregion

        #region 音频处理方法
        /// <summary>
        /// Cancels any pending completion timeout, frees the previous clip and awaits the title
        /// audio for _detailKey. If the widget was disposed during the await, the clip is freed at
        /// once. If no clip arrives, the flag is cleared so the loading wait can end. Otherwise the
        /// clip plays, and PlayNameComplete is scheduled at its length plus 0.1 s; a 2.3 s clip
        /// fires after 2.4 s.
        /// </summary>
        private async void PlaySound()
        {
            if(_playSoundHandler!=null)
            {
                SGlobal.CurrentScene.Time.Remove(_playSoundHandler);
                _playSoundHandler = null;
            }
            _isInReadingName = true;
            ReleaseAudioAssets();
            AudioClip playClip = await _ageReadingProxy.GetOnlineAudio(_ageReadingCommonProxy.GetPicBookDetailData(_detailKey)?.audioInfo.nameSoundUrl);
            
            _nameClip = playClip;
            if (IsDisposed)
            {
                ReleaseAudioAssets();
                return;
            }

            if (_nameClip == null)
            {
                XPI.Log.Error(
                    _ageReadingCommonProxy.GetPicBookDetailData(_detailKey)?.audioInfo.nameSoundUrl +
                    "未找到音频标题文件：" + _ageReadingCommonProxy.GetPicBookDetailData(_detailKey)?.audioInfo.audioName);
                _isInReadingName = false;
                return;
            }

            _playSoundHandler = SGlobal.CurrentScene.Time.AddTimeout(_refSObject,PlayNameComplete,Audio.Voice.Play(_detailKey, _nameClip).Length + 0.1f);
        }

        /// <summary>
        /// 标题朗读完成
        /// </summary>
        private void PlayNameComplete()
        {
            // Lets PlayLoadingMask and LoopShowWord stop waiting on the title.
            _isInReadingName=false;
            ReleaseAudioAssets();
        }

        /// <summary>
        /// 释放缓存的音频文件
        /// </summary>
        private void ReleaseAudioAssets()
        {
            // Returns early when nothing is cached, so repeated calls are harmless; the field is
            // nulled after Destroy for the same reason.
            if (_nameClip == null)
            {
                return;
            }

            _nameClip.UnloadAudioData();
            Object.Destroy(_nameClip);
            _nameClip = null;
        }
        #endregion

        #region 动画部分

        /// <summary>
        ///显示加载遮罩
        /// </summary>
        IEnumerator PlayLoadingMask(bool isTheSame = false)
        {
            XPI.Log.Info($"开始PlayLoadingMask  isTheSame{isTheSame}");
            // Set first, so later StartLoading and StartDownload calls see a mask already running.
            _isInLoading=true;
            UpdateAdaptiveContainer();
            PlaySound();
            //遮罩显示动画
            _loadingMaterial.DOKill();
            // The dissolve runs from 1 to 0 over 0.5 s; the 0.4 s wait below brings the character
            // in before it ends.
            _loadingMaterial.SetFloat("_Dissolution",1);
            _loadingMaterial.DOFloat(0,"_Dissolution",0.5f).SetLink(this.gameObject);
            
            yield return Coro.Wait(0.4f);
            _character.SetActive(true);
            _textTrans.DOScale(1,0.125f).SetLink(_textTrans.gameObject).OnComplete(()=>
            {
                // Any earlier dots coroutine is removed, so only one loops at a time.
                if(_loadingLoopWord!=null)
                {
                    SGlobal.CurrentScene.Coroutine.Remove(_loadingLoopWord);
                }
                _loadingLoopWord=SGlobal.CurrentScene.Coroutine.Add(_refSObject, LoopShowWord());
            });

            _progress.transform.localScale = Vector3.zero;
            _progress.SetActive(true);
            _progress.transform.DOScale(1, 0.125f).SetLink(_progress).OnComplete(() =>
            {
                if(IsDisposed)
                {
                    return;
                }
                
                // No download steps means only loading is counted; otherwise the download share is
                // shown first.
                if (_downloadCount == 0)
                {
                    UpdateProgress(_currentIndex,_currentCheckIndex);
                }
                else
                {
                    UpdateDownloadProgress(_currentCheckIndex);
                }

                
            });
            
            yield return Coro.Wait(1f);
            // For a reload of the same book, loading is treated as done after this one second.
            if (isTheSame)
            {
                _isInLoading=false;
            }
            XPI.Log.Info($"小等待结束{isTheSame}");

            while (_isInLoading)
            {
                yield return null; 
            }

            // time grows by 0.02 per frame, not by real time, so the 15 s cap trips after about
            // 750 frames, roughly 12.5 s at 60 fps.
            float time = 0;
            while (_isInReadingName)
            {
                time += 0.02f;
                if (time > 15f)
                {
                    XPI.Log.Error("_isInReadingName 等待时间超过15秒");
                    _isInReadingName = false;
                }

                yield return null;
            }
            // The bar fills, then the callback fires once after 0.1 s and is cleared so it cannot
            // fire twice.
            CompleteProgress();
            yield return Coro.Wait(0.1f);
            _loadingEndCallback?.Invoke();
            _loadingEndCallback = null;
        }
        
        /// <summary>
        /// 轮询文字动画
        /// </summary>
        IEnumerator LoopShowWord()
        {
            // Lights one dot every 0.25 s. After the third, at 0.75 s, index wraps to 0, all dots
            // hide and a 0.2 s pause follows. This relies on _pointObjs holding exactly the three
            // dots from InitFinder.
            int index = 0;
            while (_isInLoading || _isInReadingName)
            {
                _pointObjs[index].SetActive(true);
                yield return Coro.Wait(0.25f);
                index++;
                if(index==_pointObjs.Length)
                {
                    index = 0;
                    for (int i = 0; i < _pointObjs.Length; i++)
                    {
                        _pointObjs[i].SetActive(false);
                    }
                    yield return Coro.Wait(0.2f);
                }
            }
        }
        
        void OnCloseCallback(bool isSuccess)
        {
            // The close callback runs before the animation reset and the download stop.
            _closeCallback?.Invoke(isSuccess);
            ResetLoadingCor();
            _downloadPicBookTool.StopDownload();
        }
        #endregion

        
        #region 界面显隐
        /// <summary>
        /// 显示加载界面
        /// </summary>
        public void ShowPanel()
        {
            gameObject.SetActive(true);
            UpdateAdaptiveContainer();
            _closeButton?.BindEscapeHandler();
        }

        private void UpdateAdaptiveContainer()
        {
            // Asks the screen adapter to fit the safe-area container; it runs again at each mask
            // start.
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui",BaseView.FindObject("ReferSafeArea", transform).GetComponent<SafeAreaAdaptiveContainer>());
        }

        /// <summary>
        /// 隐藏显示界面
        /// </summary>
        public void HidePanel()
        {
            gameObject.SetActive(false);
            ResetLoadingCor();
            _closeButton?.UnBindEscapeHandle();
        }

        /// <summary>
        /// 重置动画
        /// </summary>
        public void ResetLoadingCor()
        {
            
            // Clearing the callback and flag first means a half-run mask cannot report completion.
            // Every visual is put back to the state PlayLoadingMask starts from: text scale 0,
            // dots off, dissolve 1, character and bar hidden.
            _loadingEndCallback = null;
            _isInLoading = false;
            _textTrans.DOKill();
            _textTrans.localScale =Vector3.zero;
            for (int i = 0; i < _pointObjs.Length; i++)
            {
                _pointObjs[i].SetActive(false);
            }
            _loadingMaterial.DOKill();
            _loadingMaterial.SetFloat("_Dissolution",1);
            _character.SetActive(false);
            if(_loadingMaskCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_loadingMaskCor);
                _loadingMaskCor = null;
            }
            
            if(_loadingLoopWord != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_loadingLoopWord);
                _loadingLoopWord = null;
            }
            _progress.SetActive(false);
        }

        #endregion
        
        #region 进度条

        public void ResetProgressData()
        {
            // Snaps the fill back with a zero-length tween and zeroes the counters; _maxCount and
            // _deltaPosX keep their last values.
            _downloadCount=0;
            _currentIndex = 0;
            _fillRectTrans.DOKill();
            _fillRectTrans.DOAnchorPosX(_oriPosX, 0).SetLink(_fillRectTrans.gameObject);
            _progressText.text = "0";
        }
        
        public void InitProgressData(int loadCount,int downloadCount)
        {
            _currentIndex=0;
            _downloadCount=downloadCount;
            _maxCount = loadCount + downloadCount;
            // For example, 3 loads and 1 download give _maxCount 4 and _deltaPosX 213.25.
            _deltaPosX=_moveLength/_maxCount;
            _fillRectTrans.DOKill();
            _fillRectTrans.DOAnchorPosX(_oriPosX, 0).SetLink(_fillRectTrans.gameObject);
            _progressText.text = "0";
        }
        
        /// <summary>
        /// 更新下载进度条
        /// </summary>
        public void UpdateDownloadProgress(int tagIndex)
        {
            // Updates tagged with an older check index are stale and dropped.
            if(tagIndex < _currentCheckIndex)
            {
                return;
            }
            // The target is stored even while the bar is hidden; the pop-in in PlayLoadingMask
            // reapplies it. With the numbers above it is -853 + 213.25 = -639.75, which reads 25.
            _currentPosX=_oriPosX+ _deltaPosX*_downloadCount;
            if(!_progress.activeSelf) return;
            _fillRectTrans.DOKill();
            _fillRectTrans.DOAnchorPosX(_currentPosX, 5).SetLink(_fillRectTrans.gameObject).OnUpdate(()=>
            {
                _progressText.text =
                    $"{(int)(100 - (-_fillRectTrans.anchoredPosition.x / _moveLength) * 100)}";
            });
        }
        
        /// <summary>
        /// 更新进度条
        /// </summary>
        public void UpdateProgress(int currentIndex,int tagIndex)
        {
            if(tagIndex < _currentCheckIndex)
            {
                return;
            }
            // Loaded steps are counted after the downloads. currentIndex 2 with 1 download gives
            // 3, so X is -213.25 and the bar reads 75; reaching 4 jumps to _endPosX - 3.
            _currentIndex = currentIndex + _downloadCount;
            if (_currentIndex >= _maxCount) 
            {
                _currentPosX = _endPosX - 3f;
            }
            else
            {
                _currentPosX=_oriPosX+ _deltaPosX*_currentIndex;
            }
            
            if(!_progress.activeSelf) return;
            _fillRectTrans.DOKill();
            _fillRectTrans.DOAnchorPosX(_currentPosX, 2.5f).SetLink(_fillRectTrans.gameObject).OnUpdate(()=>
            {
                _progressText.text =
                    $"{(int)(100 - (-_fillRectTrans.anchoredPosition.x / _moveLength) * 100)}";
            });
            
        }

        /// <summary>
        /// 结束进度条
        /// </summary>
        public void CompleteProgress()
        {

            // Fills to _endPosX in 0.1 s, updating the text on every tween frame.
            _fillRectTrans.DOKill();
            _fillRectTrans.DOAnchorPosX(_endPosX, 0.1f).SetLink(_fillRectTrans.gameObject).OnUpdate(()=>
            {
                _progressText.text =
                    $"{(int)(100 - (-_fillRectTrans.anchoredPosition.x / _moveLength) * 100)}";
            });
        }
        #endregion
        
        #region 查找组件


        protected ArBookLoadingControlWidget(Transform transform) : base(transform) { }


        /// <summary>
        /// ！！！自动生成！！！
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _loadingMaterial=BaseView.FindObject("背景", transform).GetComponent<Image>().material;
            _character = BaseView.FindObject("多宝", transform);
            _textTrans = BaseView.FindObject("Text (TMP)", transform).transform;
            // Exactly three dot objects, the count LoopShowWord cycles through.
            _pointObjs = new GameObject[3];
            _pointObjs[0] = BaseView.FindObject("Point (1)", _textTrans);
            _pointObjs[1] = BaseView.FindObject("Point (2)", _textTrans);
            _pointObjs[2] = BaseView.FindObject("Point (3)", _textTrans);
            
            _progress=BaseView.FindObject("进度条", transform);
            _progressText=BaseView.FindObject("进度条/progress", transform).GetComponent<TMP_Text>();
            _fillRectTrans=BaseView.FindObject("进度条/Slider/Mask/Fill", transform).GetComponent<RectTransform>();
        }
        #endregion
        
        
    }
}
