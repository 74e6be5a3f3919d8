/*
 * Shows one read-history record as a content item. InitItemData picks the cover RawImage by play
 * module type, sets the title and toggles the SVIP badge, and it depends on _vip found in
 * InitFinder. LoadContentItem then fills that cover, using the resource loader for history-story
 * records and the common proxy's LoadServerTexture for every other type. When a texture is set,
 * the cover is fitted to its parent and the normal view replaces the placeholder; HideItem
 * reverses that swap.
 */
using Cysharp.Threading.Tasks;
using XPI;
using static XPI.Res;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentItemLocalData : ArMainContentItemWidget
    {
        protected TMP_Text _titleText;

        /// <summary>
        /// Holds the server-loaded texture so that ReleaseAssets can drop the reference.
        /// </summary>
        private Texture2D _texture;

        /// <summary>
        /// The normal view and placeholder roots, which LoadContentItem and HideItem toggle in
        /// opposite directions.
        /// </summary>
        private GameObject _normalObj;
        private GameObject _tempObj;
        
        // vip
        protected GameObject _vip;

        public override void InitItemData(ReadHistoryData readHistoryData, bool isSmall = false)
        {
            base.InitItemData(readHistoryData, isSmall);
            // Replaces whatever the base call stored with a new ReadHistoryData built from the
            // argument; the item's later reads use this instance.
            _readData = new ReadHistoryData(readHistoryData);
            _isSmall = isSmall;
            var name = AgeReadingProxy.UpdateText(_readData.playModuleType, _readData.title, _isSmall);
            switch (_readData.playModuleType)
            {
                case AgeReadingProxy.PlayModuleType.音频:
                    _coverImage = BaseView.FindObject("普通图/音频/Mask/封面", transform).GetComponent<RawImage>();
                    break;
                case AgeReadingProxy.PlayModuleType.绘本:
                    _coverImage = BaseView.FindObject("普通图/绘本/Mask/封面", transform).GetComponent<RawImage>();
                    // Picture-book records are the only type that checks whether a download is
                    // needed.
                    CheckIsNeedDownload();
                    break;
                default:
                    _coverImage = BaseView.FindObject("普通图/其他/Mask/封面", transform).GetComponent<RawImage>();
                    break;
            }
            _titleText = BaseView.FindObject("文字底框/Text (TMP)", transform).GetComponent<TMP_Text>();
            _coverImage.gameObject.SetActive(true);

            _titleText.text = name;
            // The badge shows only when the record is VIP and its album needs VIP; either
            // condition being false hides it, so the badge state is always overwritten.
            if (_readData.isVip &&
                AgeReadingProxy.CheckIsNeedVipFromAllFreeAlbum(_readData.albumId))
            {
                _vip.SetActive(true);
            }
            else
            {
                _vip.SetActive(false);
            }
        }

        public override bool CheckIsTheSameData(ReadHistoryData data)
        {
            return _readData.CheckIsSame(data);
        }

        public override async UniTask LoadContentItem()
        {
            // Disposed or inactive items skip loading and keep the placeholder.
            if (IsDisposed || gameObject == null || !gameObject.activeSelf)
                return;

            if (_readData.playModuleType == AgeReadingProxy.PlayModuleType.历史故事)
            {
                var texture = await AppCore.Res.LoadAsync<Texture2D>(_readData.coverPath, Token).AsUniTask();
                if (IsDisposed || !texture.IsLoaded)
                    return;

                _coverImage.texture = texture.Result;
            }
            else
            {
                // SuppressCancellationThrow reports cancellation as isError true instead of
                // throwing, so a cancelled load simply returns.
                var (isError, texture) = await AgeReadingProxy.ageReadingCommonProxy
                    .LoadServerTexture(_readData.coverPath, _readData.title)
                    .SuppressCancellationThrow();

                _texture = texture;
                if (IsDisposed || isError || _texture == null)
                    return;

                _coverImage.texture = _texture;
            }

            // SetNativeSize first gives the image the texture's pixel size, then AdaptTextureSize
            // fits it within the parent rect's width and height.
            if (_coverImage.texture != null)
            {
                _coverImage.SetNativeSize();
                var bgSize =_coverImage.transform.parent.GetComponent<RectTransform>().sizeDelta;
                AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy").AdaptTextureSize(_coverImage,bgSize.x,bgSize.y);
                _normalObj.SetActive(true);
                _tempObj.SetActive(false);
            }
        }

        protected ArMainContentItemLocalData(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _normalObj = BaseView.FindObject("普通图", transform);
            _tempObj = BaseView.FindObject("缺省图", transform);
            _vip = BaseView.FindObject("SVIP", transform);
        }

        protected override void ReleaseAssets()
        {
            base.ReleaseAssets();
            // Drops the reference to the server texture after the base release.
            _texture = null;
        }

        /// <summary>
        /// Returns the item to its placeholder state; the next successful LoadContentItem shows the
        /// normal view again.
        /// </summary>
        public override void HideItem()
        {
            base.HideItem();
            _normalObj.SetActive(false);
            _tempObj.SetActive(true);
        }
    }
}
