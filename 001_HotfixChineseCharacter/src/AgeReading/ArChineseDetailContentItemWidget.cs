/*
 * Drives one story card: it shows the title, VIP badge and cover, and on a tap decides whether to
 * play the story, start its download or open the VIP window. InitChineseHistoryData must run
 * before LoadState or a tap, since both read the stored item data. Download progress reaches the
 * card through the download widget's start and complete callbacks, which keep _isInDownloading and
 * the proxy's download list in step. A successful download opens the story automatically when the
 * proxy still lists the card.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Res;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArChineseDetailContentItemWidget : ArOptionItemBaseWidget
    {
        /// <summary>
        /// Found on the first successful cover load and reused after that.
        /// </summary>
        private RawImage _coverImage;
        private GameProxy _gameProxy;
        private AgeReadingProxy _ageReadingProxy;
        
        private ChineseHistoryItemData _itemData;
        private ARChineseDetailDownloadWidget _downloadWidget;

        private string _albumType;
        private Action<ArChineseDetailContentItemWidget> _onClickContentItemDownloadToVerificationCallback;
        
        /// <summary>
        /// Blocks taps between the download start and complete callbacks.
        /// </summary>
        private bool _isInDownloading;

        /// <summary>
        /// Proxies and the child download widget are looked up once per card, so each card owns its
        /// own download widget.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");

            _downloadWidget = this.AddWidget<ARChineseDetailDownloadWidget>
                (BaseView.FindObject("ARDownload", transform).transform);
        }

        public void InitChineseHistoryData(ChineseHistoryItemData itemData, string albumType, Action<ArChineseDetailContentItemWidget> onClickContentItemDownloadToVerificationCallback)
        {
            // Pooled cards are reused for other items, so the flag is cleared and the download
            // widget is forced to its fail state before it gets the new checkpoint.
            _isInDownloading = false;
            _downloadWidget.ForceSetDownloadFail();
            _itemData = itemData;
            _albumType = albumType;
            _onClickContentItemDownloadToVerificationCallback = onClickContentItemDownloadToVerificationCallback;

            _downloadWidget.InitDownloadData(itemData.checkpoint);
            // Set on every init so the download callbacks reach this card with its current item.
            _downloadWidget.SetCallback(StartCallback, CompleteCallback);
        }

        public async UniTask LoadState()
        {
            // Hidden or disposed cards skip loading, so a bar's load pass only fills visible
            // cards.
            if (IsDisposed || gameObject == null || !gameObject.activeSelf)
            {
                return;
            }
            var itemTitle = AgeReadingProxy.UpdateText(AgeReadingProxy.PlayModuleType.历史故事, _itemData.name);
            
            var otherGo = BaseView.FindObject("普通图/其他", transform);
            
            if (_itemData.isVip)
            {
                BaseView.FindObject("SVIP", transform).SetActive(true);
            }
            else
            {
                BaseView.FindObject("SVIP", transform).SetActive(false);
            }
            
            BaseView.FindObject("文字底框/Text (TMP)", transform).GetComponent<TMPro.TMP_Text>().text = itemTitle;
            
            // Loads the cover with the widget's token. A failed load returns below and leaves the
            // card's images as they were.
            var loadResult = await AppCore.Res.LoadAsync<Texture2D>(_itemData.coverPath, Token).AsUniTask();
            
            // Checked again because the card may be disposed while the load is awaited.
            if (IsDisposed)
            {
                return;
            }
            
            if (!loadResult.IsLoaded)
            {
                return;
            }

            // The first load finds the cover image under 普通图/其他; later loads call ReleaseAssets
            // before the texture is replaced.
            if (_coverImage == null)
            {
                _coverImage = BaseView.FindObject("Mask/封面", otherGo.transform).GetComponent<RawImage>();
            }
            else
            {
                ReleaseAssets();
            }
            
            _coverImage.texture = loadResult.Result;
            // The cover is set to native size first and then fitted by the common proxy to its
            // parent mask's size.
            _coverImage.SetNativeSize();
            Vector2 size = _coverImage.transform.parent.GetComponent<RectTransform>().sizeDelta;
            AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy")
                    .AdaptTextureSize(_coverImage, size.x, size.y);
            _coverImage.gameObject.SetActive(true);
            
            // Swaps the placeholder for the real image; HideItem reverses this.
            BaseView.FindObject("普通图", transform).SetActive(true);
            BaseView.FindObject("缺省图", transform).SetActive(false);
        }

        /// <summary>
        /// Lists the card in the proxy's download set while its download runs.
        /// </summary>
        private void StartCallback(ARDownloadWidget downloadWidget)
        {
            _isInDownloading = true;
            _ageReadingProxy.AddDownloadItem(this);
        }
        
        /// <summary>
        /// The card opens by itself only when the proxy's RemoveDownloadItem returns true, and then
        /// it runs the same path as a tap.
        /// </summary>
        private void CompleteCallback(ARDownloadWidget downloadWidget, bool isSuccess)
        {
            _isInDownloading = false;
            if (isSuccess)
            {
                XPI.Log.Info($"{_itemData.checkpoint}::{_itemData.name} 下载成功");
                if(_ageReadingProxy.RemoveDownloadItem(this))
                    AutoEnterItem();
            }
            else
            {
                XPI.Log.Info($"{_itemData.checkpoint}::{_itemData.name} 下载失败");
            }
        }

        private void AutoEnterItem()
        {
            OnClickAction();
        }
        
        /// <summary>
        /// Inactive cards return early, so the placeholder swap happens only for a card that is
        /// showing.
        /// </summary>
        public override void HideItem()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            base.HideItem();

            BaseView.FindObject("普通图", transform).SetActive(false);
            BaseView.FindObject("缺省图", transform).SetActive(true);
        }
        
        /// <summary>
        /// Hides the base member of the same name; it only removes the card from the proxy's
        /// download list.
        /// </summary>
        public new void ForceSetDownloadFail()
        {
            _ageReadingProxy.RemoveDownloadItem(this);
        }

        /// <summary>
        /// Ignored while a download runs. The click is reported with source 更多 when the album type
        /// is that string, otherwise as a non-recommended home click. VIP members play a downloaded
        /// story or start its download. Non-members get the VIP window for VIP stories and the same
        /// play-or-download choice for the rest.
        /// </summary>
        protected override void OnClickAction()
        {
            if (_isInDownloading)
            {
                return;
            }
            base.OnClickAction();
            
            ReadHistoryData readData = new ReadHistoryData();
            readData.playModuleType = AgeReadingProxy.PlayModuleType.历史故事;
            readData.compositionId = _itemData.checkpoint.ToString();
            readData.albumId = _itemData.bigTitle;
            readData.from = _albumType;
            readData.isVip = _itemData.isVip;
            readData.title = _itemData.name;
            readData.coverPath = _itemData.coverPath;
            
            // 神经元
            if (_albumType == "更多")
            {
                ArCommonProxy.UpdateAgeReadFrom(SharjahEventProxy.AgeReadFrom.更多);
                AgeReadingProxy.sharjahEvent.SendAgeReadClick(_itemData.bigTitle, _itemData.bigTitle,
                        _itemData.checkpoint.ToString(), _itemData.name,
                        SharjahEventProxy.AgeReadFrom.更多);
            }
            else
            {
                ArCommonProxy.UpdateAgeReadFrom(SharjahEventProxy.AgeReadFrom.首页非推荐);
                AgeReadingProxy.sharjahEvent.SendAgeReadClick(_itemData.bigTitle, _itemData.bigTitle,
                        _itemData.checkpoint.ToString(), _itemData.name,
                        SharjahEventProxy.AgeReadFrom.首页非推荐);
            }
            
            if (_gameProxy.IsVip())
            {
                if (_downloadWidget.IsDownload)
                {
                    AgeReadingProxy.PlayChineseHistoryModule(readData);
                }
                else
                {
                    // Registers this card with the group before the download starts, so a later
                    // StartDownloadAfterVerification targets it.
                    _onClickContentItemDownloadToVerificationCallback?.Invoke(this);
                    _downloadWidget.OnClickToDownload();
                }
            }
            else
            {
                if (_itemData.isVip)
                {
                    // Sets the proxy's VIP-panel flag before the open-window notification is sent.
                    AgeReadingProxy._isInVipPanel = true;
                    AppCore.Facade.SendNotification("appcmd_open_vip_window",
                        MemberSource.分龄阅读,
                        "agereadingcmds_buy_vip_suc",
                        "agereadingcmds_close_vip_view");
                }
                else
                {
                    if (_downloadWidget.IsDownload)
                    {
                        AgeReadingProxy.PlayChineseHistoryModule(readData);
                    }
                    else
                    {
                    
                        _onClickContentItemDownloadToVerificationCallback?.Invoke(this);
                        _downloadWidget.OnClickToDownload();
                    }
                }
            }
        }
        
        /// <summary>
        /// 下载
        /// </summary>
        public void StartDownloadAfterVerification()
        {
            // Reached through the group once this card has registered through the callback.
            _downloadWidget.StartDownloadAfterVerification();
        }

        private void ReleaseAssets()
        {
        }
        
        protected ArChineseDetailContentItemWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
