/*
 * Shows one small recommended-book card on the main page. InitItemData tags the item as main-page
 * content from the home-recommendation source. LoadContentItem fills a shortened title and loads
 * the cover image asynchronously. SetDownloadState builds or rebinds a download-status overlay
 * under "ARDownload_TopPushSmall". A click that the base class reports as successful also sets
 * AgeReadingProxy.isFromTopPush.
 */
namespace Hotfix.ChineseCharacter.AgeReading
{
    using App.Main;
    using Cysharp.Threading.Tasks;
    using UnityEngine;
    using UnityEngine.UI;
    using XPI;

    public class ArMainContentTopItemPush_SmallItem : ArMainContentItemWidget
    {
        public override void InitItemData(AgeReadingContentItemData itemData, bool isSmall = false)
        {
            // Both fields are assigned before base.InitItemData runs, so they are already in place
            // during the base initialization.
            isMainContent = true;
            _ageReadFrom = SharjahEventProxy.AgeReadFrom.首页推荐;
            base.InitItemData(itemData, isSmall);
        }

        /// <summary>
        /// 设置下载状态显示
        /// </summary>
        protected override void SetDownloadState(bool isDownload)
        {
            // The overlay widget is created only on the first call; later calls reuse it, so it is
            // unbound here and then rebound by InitData below.
            if (_picBookDownloadShowWidget == null)
            {
                _picBookDownloadShowWidget =
                    AddWidget<ARMainPanelPicBookDownloadShowWidget>(FindObject("ARDownload_TopPushSmall",
                        transform).transform);
            }
            else //是tips主页的UI的下载状态 需要从Tips主界面移除旧的绑定
            {
                AgeReadingProxy.DownloadControl.RemovePicBookDownloadShow(_picBookDownloadShowWidget,
                    AgeReadingProxy.GetCurrentAgeType());
            }

            // InitData points the overlay at the current _readData before either state is applied.
            _picBookDownloadShowWidget.InitData(_readData, AgeReadingProxy.ModeFrom.首页推荐小图);
            // A finished download shows the completed state; otherwise the prepare state is shown,
            // with RemoveDownloadShowWidgetCallback as its callback.
            if (isDownload)
            {
                _picBookDownloadShowWidget.SetCompleteDownload();
            }
            else
            {
                _picBookDownloadShowWidget.SetPrepareDownloadState(() =>RemoveDownloadShowWidgetCallback(),
                    AgeReadingProxy.GetCurrentAgeType());
            }
        }

        public override async UniTask LoadContentItem()
        {
	        // Stops early if the widget was disposed or its GameObject is gone, or if no item data
	        // is bound yet.
	        if (IsDisposed || gameObject == null)
		        return;
	        if (_currentItemData == null)
                return;
            var str = _currentItemData.title;
            // Titles longer than six characters are cut: an 8-character title keeps its first 6
            // and gains "...", making 9 characters; this shortened string is also passed as
            // LoadServerTexture's second argument.
            if (str.Length > 6)
            {
                str = str.Substring(0, 6);
                str += "...";
            }

            FindObject("Mask/名称底板/Text (TMP)", transform).GetComponent<TMPro.TMP_Text>().text =
                    str;
            _coverImage =
                FindObject("Mask/封面", transform)
                    .GetComponent<RawImage>();

            // The card prefers fieldData.coverImg and falls back to the item's picUrl when that is
            // null or empty.
            var picUrl = _currentItemData.fieldData.coverImg;
            if (StringExtention.IsNullOrEmpty(_currentItemData.fieldData.coverImg))
                picUrl = _currentItemData.picUrl;

	        (var isBlockingLoadSpriteEnd, var texture) = await AgeReadingProxy.ageReadingCommonProxy
		           .LoadServerTexture(picUrl, str).SuppressCancellationThrow();

            // SuppressCancellationThrow reports cancellation as a true flag instead of an
            // exception; disposal is checked again because it can happen during the await, and on
            // any failure the placeholder image stays visible.
            if (IsDisposed || isBlockingLoadSpriteEnd || texture == null)
                return;
            _coverImage.texture = texture;
                
            FindObject("Mask/缺省图", transform).SetActive(false);
        }
        
        /// <summary>
        /// Public click entry that ignores clicks while no item data is bound.
        /// </summary>
        public void OutClickToOnClickAction()
        {
            if (_currentItemData == null)
                return;
            OnClickAction();
        }

        protected override void OnClickAction()
        {
	        base.OnClickAction();
	        Log.Info("点击了推荐页 小专辑按钮");
        }

        protected override void ClickSuccessCallback()
        {
            base.ClickSuccessCallback();
            //推荐页面跳转标记
            AgeReadingProxy.isFromTopPush = true;
        }
        
        protected ArMainContentTopItemPush_SmallItem(Transform transform) : base(transform)
        {
        }
    }
}
