/*
 * Builds one list entry of the age-reading section: cover image, shortened title, VIP badge,
 * selection outline and a child download widget. One of InitAudio, InitPicBook or InitOther sets
 * the entry up. Each one records the ids, loads the content, instantiates the given download
 * prefab and attaches the matching audio, picture-book or video download widget with the caller's
 * callbacks. A click first passes the common network check. It then opens the VIP window, starts
 * the download, or plays a bounce and reports the click. The entry owns the cover texture and
 * destroys it on dispose.
 */
using System;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{

/// <summary>
/// 分龄阅读可下载的列表项
/// </summary>
public class ArDownloadItemBaseWidget : ArOptionItemBaseWidget
{
    private AgeReadingProxy _ageReadingProxy;
    private GameProxy _gameProxy;

    private string _mediaId;
    private string _albumID;//绘本需要albumid
    
    private string _albumName;
    private string _name;

    /// <summary>
    /// Null until an Init method has run. While it is null, OnClickAction does nothing past the VIP
    /// check.
    /// </summary>
    private ARDownloadWidget _downloadWidget;

    private bool _isNeedVip;

    private AgeReadingProxy.PlayModuleType _type;
    
    private Action<ArDownloadItemBaseWidget> _onclickCallback;
    
    /// <summary>
    /// Cover texture shown by this entry, whether it was loaded here or passed in. ReleaseTexture
    /// destroys it.
    /// </summary>
    private Texture2D _texture;
    public string MediaID => _mediaId;
    
    protected override void Initialize()
    {
        base.Initialize();
        _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
        _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
    }
    
    /// <summary>
    /// 滑动到底部时刷新当前是否下载
    /// </summary>
    public void Refresh()
    {
        _downloadWidget?.Refresh();
    }
    
    /// <summary>
    /// 初始化音频
    /// </summary>
    /// <param name="name"></param>
    /// <param name="mediaId"></param>
    /// <param name="albumID"></param>
    /// <param name="picUrl"></param>
    /// <param name="title"></param>
    /// <param name="isNeedVip"></param>
    public void InitAudio(string name, string mediaId, string albumID,string albumName, string picUrl, string title, bool isNeedVip,bool isChoose,GameObject downloadObj, Action<ArDownloadItemBaseWidget> action,
        Action<ARDownloadWidget> downloadAction, Action<ARDownloadWidget> startDownload, Action<ARDownloadWidget, bool> downloadComplete,Texture2D cover=null)
    {
        _onclickCallback = action;
        _type = AgeReadingProxy.PlayModuleType.音频;

        _name = name;
        _mediaId = mediaId;
        _albumID = albumID;
        _albumName = albumName;
        _isNeedVip = isNeedVip;
        Svip.SetActive(isNeedVip);
        
        // LoadContentItem runs synchronously up to its texture load, and does not await at all
        // when a cover is given. So Selected is assigned before SetChooseState below uses it.
        LoadContentItem(picUrl, title, _type, cover);

        LoadDownloadAudioState(downloadObj, downloadAction, startDownload, downloadComplete);
        SetChooseState(isChoose);
    }

    private async void LoadDownloadAudioState(GameObject obj, Action<ARDownloadWidget> downloadAction,
        Action<ARDownloadWidget> startDownload, Action<ARDownloadWidget, bool> downloadComplete)
    {
        // Awaiting an already completed task continues synchronously, so the download widget
        // exists before InitAudio returns.
        await UniTask.CompletedTask;
        var newItem = UnityEngine.Object.Instantiate(obj, transform);
        newItem.transform.SetSiblingIndex(2);
        var widget = AddWidget<ARAudioDownloadWidget>(newItem.transform);
        widget.InitAudio(_mediaId, _albumID, _isNeedVip, downloadAction);
        _downloadWidget = widget;
        // The callbacks are set after InitAudio, which may already have set the state from cached
        // download data.
        _downloadWidget.SetCallback(startDownload, downloadComplete);
    }

    /// <summary>
    /// 初始化绘本
    /// </summary>
    /// <param name="name"></param>
    /// <param name="mediaId"></param>
    /// <param name="albumID"></param>
    /// <param name="picUrl"></param>
    /// <param name="title"></param>
    /// <param name="isNeedVip"></param>
    public void InitPicBook(string name, string mediaId,string albumID, string picUrl, string title, bool isNeedVip,bool isChoose,GameObject downloadObj, Action<ArDownloadItemBaseWidget> action,
        Action<ARDownloadWidget> downloadAction, Action<ARDownloadWidget> startDownload, Action<ARDownloadWidget, bool> downloadComplete)
    {
        _onclickCallback = action;
        _type = AgeReadingProxy.PlayModuleType.绘本;
        
        _name = name;
        _mediaId = mediaId;
        _albumID = albumID;
        
        _isNeedVip = isNeedVip;
        Svip.SetActive(isNeedVip);
        LoadContentItem(picUrl, title, _type);
        
        LoadDownloadPicBookState(downloadObj, downloadAction, startDownload, downloadComplete);
        SetChooseState(isChoose);
    }

    private async void LoadDownloadPicBookState(GameObject obj, Action<ARDownloadWidget> downloadAction,
        Action<ARDownloadWidget> startDownload, Action<ARDownloadWidget, bool> downloadComplete)
    {
        await UniTask.CompletedTask;
        var newItem = UnityEngine.Object.Instantiate(obj, transform);
        newItem.transform.SetSiblingIndex(2);
        var widget = AddWidget<ARPicBookDownloadWidget>(newItem.transform);
        widget.InitPicBook(_mediaId,_albumID, _isNeedVip, downloadAction);
        _downloadWidget = widget;
        _downloadWidget.SetCallback(startDownload, downloadComplete);
    }

    /// <summary>
    /// 初始化杂项
    /// </summary>
    /// <param name="name"></param>
    /// <param name="mediaId"></param>
    /// <param name="picUrl"></param>
    /// <param name="title"></param>
    /// <param name="isNeedVip"></param>
    public void InitOther(string name, string mediaId, string picUrl, string title, bool isNeedVip,bool isChoose,GameObject downloadObj, Action<ArDownloadItemBaseWidget> action,
        Action<ARDownloadWidget> downloadAction,Action<ARDownloadWidget> startDownload, Action<ARDownloadWidget,bool> downloadComplete)
    {
        _onclickCallback = action;
        _type = AgeReadingProxy.PlayModuleType.视频;
        
        _name = name;
        _mediaId = mediaId;
        _isNeedVip = isNeedVip;
        Svip.SetActive(isNeedVip);
        LoadContentItem(picUrl, title, _type);
        
        LoadDownloadState(downloadObj, downloadAction, startDownload, downloadComplete);
        SetChooseState(isChoose);
    }

    private async void LoadDownloadState(GameObject obj, Action<ARDownloadWidget> downloadAction,
        Action<ARDownloadWidget> startDownload, Action<ARDownloadWidget, bool> downloadComplete)
    {
        await UniTask.CompletedTask;
        
        var newItem = UnityEngine.Object.Instantiate(obj, transform);
        newItem.transform.SetSiblingIndex(2);
        var widget = AddWidget<ARVideoDownloadWidget>(newItem.transform);
        // Video entries have no album id; only the media id and VIP flag are passed.
        widget.InitOther(_mediaId, _isNeedVip, downloadAction);
        _downloadWidget = widget;
        _downloadWidget.SetCallback(startDownload, downloadComplete);
    }
    
    #region 点击交互
    protected override bool NeedCheckNetwork()
    {
        // Returns false; OnClickAction does its own network check through CheckNetState.
        return false;
    }
    protected override void OnClickAction()
    {
        base.OnClickAction();
        
        //点击要展示
        _ageReadingProxy.ageReadingCommonProxy.CheckNetState(() =>
        {
            // For VIP content and a non-VIP user, a click event from the secondary list is
            // recorded and the VIP window opens. No download starts and no callback runs.
            if (_isNeedVip && !_gameProxy.IsVip())
            {
                _ageReadingProxy.sharjahEvent.SendAgeReadClick(_albumID,_albumName,_mediaId,_name,SharjahEventProxy.AgeReadFrom.二级列表);
                AppCore.Facade.SendNotification("appcmd_open_vip_window",MemberSource.分龄阅读);
            }
            else
            {
                // Clicks that arrive before the download widget exists are ignored.
                if (_downloadWidget == null)
                {
                    return;
                }
                // If the item is not downloaded yet, the click starts the download widget's own
                // download flow instead of calling the entry callback.
                if (!_downloadWidget.IsDownload)
                {
                    _downloadWidget?.OnClickDownload();
                }
                else
                {
                    ShowClick();
                    _onclickCallback?.Invoke(this);
                }
            }
        });
    }

    private void ShowClick()
    {
        // Killing running tweens and resetting the scale keeps rapid clicks from stacking. The
        // yoyo pair scales to 1.12 and back to 1 over 0.25 s in total, and SetLink kills the tween
        // together with the GameObject.
        transform.DOKill();
        transform.localScale = Vector3.one;
        transform.DOScale(1.12f, 0.125f).SetLoops(2, LoopType.Yoyo).SetLink(gameObject);
    }
    #endregion

    #region 是否是vip

    public GameObject Svip { get; private set; }
    public GameObject Selected { get; private set; }

    public void SetChooseState(bool isChoose)
    {
        Selected.SetActive(isChoose);
    }

    private void ReleaseTexture()
    {
        if (_texture!=null)
        {
            UnityEngine.Object.Destroy(_texture);
        }
    }
    #endregion

    #region View生命周期
    protected override void OnDispose()
    {
        base.OnDispose();
        // Destroys the cover texture, including one that the caller passed in.
        ReleaseTexture();
    }
    #endregion

    #region 构造函数
    protected ArDownloadItemBaseWidget(Transform trans) : base(trans)
    {
    }
    #endregion
    
    protected override void InitFinder()
    {
        base.InitFinder();
        Svip = BaseView.FindObject("SVIP",transform);
    }

    private async void LoadContentItem(string picUrl, string title, AgeReadingProxy.PlayModuleType imageType,Texture2D cover=null)
    {
        Selected = BaseView.FindObject("选中描边", transform);
        
        // Spaces are removed before the length is measured. For example, "ab cdefgh" becomes
        // "abcdefgh" (8 chars) and shows as "abcde..." for audio or "abcdef..." for the other
        // types.
        title = title.Replace(" ", "");
        GameObject itemTmp = null;
        switch (imageType)
        {
            case AgeReadingProxy.PlayModuleType.音频:
                if (title.Length > 5)
                {
                    title = title.Substring(0, 5) + "...";
                }
                itemTmp = BaseView.FindObject("普通图/音频", transform);
                break;
            case AgeReadingProxy.PlayModuleType.绘本:
                if (title.Length > 6)
                {
                    title = title.Substring(0, 6) + "...";
                }
                itemTmp = BaseView.FindObject("普通图/绘本", transform);
                break;
            default:
                if (title.Length > 6)
                {
                    title = title.Substring(0, 6) + "...";
                }
                itemTmp = BaseView.FindObject("普通图/其他", transform);
                break;
        }

        BaseView.FindObject("文字底框/Text (TMP)", transform).GetComponent<TMP_Text>().text = title;

        // The cover RawImage is found before the await, under the type-specific image node chosen
        // above.
        var cover2 = BaseView.FindObject("Mask/封面", itemTmp.transform).GetComponent<RawImage>();
        if (cover == null)
        {
            // On cancellation or a null texture, the default image stays shown, because the switch
            // to the cover happens only at the end.
            var (isBroken, texture) = await _ageReadingProxy.ageReadingCommonProxy.LoadServerTexture(picUrl, title).SuppressCancellationThrow();
            if (isBroken || texture == null)
            {
                return;
            }

            cover = texture;
        }
        _texture = cover;
        // The entry may be disposed while the texture loads. The texture is stored in _texture
        // first so that ReleaseTexture destroys it.
        if (IsDisposed) //如果加载出来释放销毁资源
        {
            ReleaseTexture();
            return;
        }
        cover2.texture = _texture;
        cover2.SetNativeSize();
        var sizeDelta = cover2.transform.parent.GetComponent<RectTransform>().sizeDelta;
        // After SetNativeSize, the cover is fitted to the parent mask's width and height.
        AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy").AdaptTextureSize(cover2, sizeDelta.x, sizeDelta.y);
        cover2.gameObject.SetActive(true);
        itemTmp.SetActive(true);
        // Only once a cover is set does the entry switch from the default image node to the
        // regular one.
        BaseView.FindObject("普通图", transform).SetActive(true);
        BaseView.FindObject("缺省图", transform).SetActive(false);
    }
}
}
