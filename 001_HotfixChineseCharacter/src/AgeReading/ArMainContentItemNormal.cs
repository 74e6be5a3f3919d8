/*
 * Shows one card on the age-reading main page, with a caption, an optional episode count and a
 * cover image loaded from the server. InitItemData shows the SVIP badge that InitFinder located.
 * LoadContentItem swaps the 缺省图 placeholder for the 普通图 cover once a texture arrives.
 * CheckItemState uses that placeholder, or a missing cover RawImage, as the signal to run
 * LoadContentItem again. A click goes through a VIP gate, then opens the album detail panel or
 * falls back to the base click.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.AgeReading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentItemNormal : ArMainContentItemWidget
    {
        /// <summary>
        /// SVIP badge object, found in InitFinder; it must be found before InitItemData can show
        /// it.
        /// </summary>
        protected GameObject _vip;

        public override void InitItemData(AgeReadingContentItemData itemData, bool isSmall = false)
        {
            base.InitItemData(itemData, isSmall);
            // The badge is only switched on here, never off, so a reused item keeps a badge it
            // showed before.
            if (_readData.isVip)
            {
                // The badge appears only when the item is VIP and CheckIsNeedVipFromAllFreeAlbum
                // returns true for its album.
                if (AgeReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_readData.albumId))
                {
                    _vip.SetActive(true);
                }
            }
        }

        public override async UniTask LoadContentItem()
        {
            var isClose = false;
            // The text from UpdateText is both the caption and the label passed to
            // LoadServerTexture.
            var noticeBean = AgeReadingProxy.UpdateText(moduleType, _currentItemData.title, _isSmall);
            GameObject content;
            // Each module type has its own cover layout under 普通图; any type other than 音频 or 绘本
            // uses 其他.
            switch (moduleType)
            {
                case AgeReadingProxy.PlayModuleType.音频:
                    content = BaseView.FindObject("普通图/音频", transform);
                    break;
                case AgeReadingProxy.PlayModuleType.绘本:
                    content = BaseView.FindObject("普通图/绘本", transform);
                    break;
                default:
                    content = BaseView.FindObject("普通图/其他", transform);
                    break;
            }

            BaseView.FindObject("文字底框/Text (TMP)", transform).GetComponent<TMP_Text>().text = noticeBean;
            // mediaCount takes priority over audioCount, and -1 means the count is absent. For
            // example, mediaCount -1 and audioCount 12 gives "12集"; if both are -1, the 集数 badge
            // stays as it was.
            if (isMainContent && _currentItemData.fieldData.CheckIsAlbum())
            {
                if (_currentItemData.fieldData.mediaCount != -1)
                {
                    BaseView.FindObject("集数/Text (TMP)", transform).GetComponent<TMP_Text>().text =
                        $"{_currentItemData.fieldData.mediaCount}集";
                    BaseView.FindObject("集数", transform).SetActive(true);
                }
                else if (_currentItemData.fieldData.audioCount != -1)
                {
                    BaseView.FindObject("集数/Text (TMP)", transform).GetComponent<TMP_Text>().text =
                        $"{_currentItemData.fieldData.audioCount}集";
                    BaseView.FindObject("集数", transform).SetActive(true);
                }
            }

            _coverImage = BaseView.FindObject("Mask/封面", content.transform).GetComponent<RawImage>();
            var iconUrl = _currentItemData.picUrl;
            // A non-empty fieldData.coverImg overrides the item's picUrl as the cover source.
            if (_currentItemData.fieldData.coverImg.Length > 0)
            {
                iconUrl = _currentItemData.fieldData.coverImg;
            }

            // SuppressCancellationThrow turns a cancelled load into flag == true instead of an
            // exception.
            var (flag, texture) = await AgeReadingProxy.ageReadingCommonProxy
                .LoadServerTexture(iconUrl, noticeBean).SuppressCancellationThrow();
            // The cover is applied only if the item was not disposed during the await, the load
            // was not cancelled and a texture came back. Otherwise the placeholder stays visible,
            // and CheckItemState will reload.
            if (!(IsDisposed || flag || texture == null))
            {
                _coverImage.texture = texture;
                _coverImage.SetNativeSize();
                // The texture is first set to its native size, then AdaptTextureSize fits it to
                // the parent mask's sizeDelta.
                var sizeDelta = _coverImage.transform.parent.GetComponent<RectTransform>().sizeDelta;
                AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy")
                    .AdaptTextureSize(_coverImage, sizeDelta.x, sizeDelta.y);
                _coverImage.gameObject.SetActive(true);
                content.SetActive(true);
                if (!isClose && _coverImage.texture != null)
                {
                    BaseView.FindObject("普通图", transform).SetActive(true);
                    BaseView.FindObject("缺省图", transform).SetActive(false);
                }
            }
        }

        public override async UniTask CheckItemState()
        {
            // A visible placeholder means the previous load never succeeded, so the whole load is
            // retried.
            if (BaseView.FindObject("缺省图", transform).activeSelf)
            {
                await LoadContentItem();
                return;
            }

            GameObject content;
            // Same layout selection as in LoadContentItem; both switches must stay in step.
            switch (moduleType)
            {
                case AgeReadingProxy.PlayModuleType.音频:
                    content = BaseView.FindObject("普通图/音频", transform);
                    break;
                case AgeReadingProxy.PlayModuleType.绘本:
                    content = BaseView.FindObject("普通图/绘本", transform);
                    break;
                default:
                    content = BaseView.FindObject("普通图/其他", transform);
                    break;
            }

            if (BaseView.FindObject("Mask/封面", content.transform).GetComponent<RawImage>() == null)
            {
                await LoadContentItem();
            }
        }

        protected override void OnClickAction()
        {
            // VIP gate: voice playback is stopped first. A non-VIP user gets the VIP window and
            // the click goes no further, while a VIP user falls through to the normal handling.
            if (_readData.isVip)
            {
                if (AgeReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_readData.albumId))
                {
                    Audio.Voice.StopAll(false, true);
                    var proxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
                    if (!proxy.IsVip())
                    {
                        // _isInVipPanel is set before the VIP window opens. The two command names
                        // tell the window what to send on a purchase and on close.
                        AgeReadingProxy._isInVipPanel = true;
                        AppCore.Facade.SendNotification("appcmd_open_vip_window",
                            MemberSource.分龄阅读,
                            "agereadingcmds_buy_vip_suc", "agereadingcmds_close_vip_view");
                        return;
                    }
                }
            }

            if (isMainContent)
            {
                // With albumSwitch == 1, a main-page item opens the single detail panel for its
                // album instead of the default click.
                if (_currentItemData.fieldData.albumSwitch == 1)
                {
                    Audio.Voice.StopAll(false, true);
                    // Without an album id, the click logs the item title and falls back to the
                    // base click.
                    if (_currentItemData.fieldData.albumID.IsNullOrEmpty())
                    {
                        Log.Info(_currentItemData.title + " 没有配置专辑id 跳出", Color.red);
                        base.OnClickAction();
                        return;
                    }

                    AppCore.Facade.SendNotification("armainpanelcmds_show_detail_panel_in_single",
                        AgeReadingProxy.GetModuleType(_currentItemData.dataCode), _currentItemData.fieldData.albumID,
                        _currentItemData.fieldData.albumConfig);
                    return;
                }
            }

            base.OnClickAction();
        }

        protected ArMainContentItemNormal(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            // The base lookups run first, then the SVIP badge is located.
            base.InitFinder();

            _vip = BaseView.FindObject("SVIP", transform);
        }
    }
}
