/*
 * Drives one cover-and-title tile in a list of album media. Init resets the tile, fills the title,
 * asks a proxy for the cover texture without awaiting it, sets the VIP badge and forwards drag
 * events to the parent ScrollRect. LoadFengMian and ReleaseTexture share _texture and
 * _loadVersion, so only the newest load's texture is shown and the replaced one is destroyed.
 * Clicks go to the callback given to Init with this tile as argument; Dispose destroys the held
 * texture.
 */
using Cysharp.Threading.Tasks;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class VIdeoItemWidget : ArOptionItemBaseWidget
    {
        /// <summary>
        /// Media record the tile shows; it is replaced on each Init when the tile is reused.
        /// </summary>
        AlbumMediaData _data;
        Action<VIdeoItemWidget> _onClickCallback;
        int _index;
        private bool _isNeedVip;
        /// <summary>
        /// Raised by every cover request, so a request that finishes after a newer one can tell it
        /// is stale.
        /// </summary>
        private int _loadVersion;

        readonly Color32 _selecetColor = new(255, 246, 11, 255);

        public AlbumMediaData MediaData => _data;
        public int Index => _index;
        public bool IsNeedVip => _isNeedVip;

        public GameObject Default { get; private set; }

        public GameObject Normal { get; private set; }

        public GameObject Feng_mian { get; private set; }

        public RawImage Feng_mian_RawImage { get; private set; }

        public GameObject Ming_zi { get; private set; }

        public TMPro.TextMeshProUGUI Ming_zi_TextMeshProUGUI { get; private set; }

        public GameObject Svip { get; private set; }

        public Image Svip_Image { get; private set; }

        public GameObject Selected { get; private set; }
        /// <summary>
        /// InitFinder must already have resolved the child objects used here.
        /// </summary>
        public void Init(int index, AlbumMediaData data, Action<VIdeoItemWidget> clickAction, ScrollRect scrollRect,
            string albumId)
        {
            ResetState();
            _index = index;
            _data = data;
            _onClickCallback = clickAction;
            // Names longer than six characters keep their first five plus "...", so an 8-character
            // name shows 5 characters and an ellipsis, while a 6-character name is shown whole.
            Ming_zi_TextMeshProUGUI.text = _data.name.Length > 6 ? $"{_data.name[..5]}..." : _data.name;
            // Not awaited: the cover arrives later, and until then the placeholder set by
            // ResetState stays visible.
            LoadFengMian();
            // The badge shows only when the media itself requires VIP and the proxy's check for
            // this album also returns true.
            _isNeedVip = data.CheckIsNeedVip() &&
                         AppCore.Facade.GetProxy<AgeReadingProxy>().CheckIsNeedVipFromAllFreeAlbum(albumId);
            Svip.SetActive(_isNeedVip);
            // Drag callbacks are forwarded to the ScrollRect, so a drag that starts on the tile
            // still scrolls the list.
            SetItemCallback(null, null, null, scrollRect.OnBeginDrag, scrollRect.OnDrag, scrollRect.OnEndDrag);
            gameObject.SetActive(true);
        }

        void ResetState()
        {
            Normal.SetActive(false);
            Default.SetActive(true);
            SetDefault();
        }

        async void LoadFengMian()
        {
            var version = ++_loadVersion;
            var path = _data.coverUrl;
            var name = _data.name;
            var texture = await AppCore.Facade.GetProxy<AgeReadingProxy>().ageReadingCommonProxy
                .LoadServerTexture(path, name);
            // A newer request has started, so this texture is destroyed unless it is already the
            // one being held.
            if (version != _loadVersion)
            {
                if (texture != null && texture != _texture) UnityEngine.Object.Destroy(texture);
                return;
            }

            // The previous cover is destroyed before it is replaced, so switching media doesn't
            // leave old textures alive.
            if (texture != _texture) ReleaseTexture();
            _texture = texture;
            // If the tile was disposed during the await, the new texture is destroyed instead of
            // being shown.
            if (IsDisposed)
            {
                ReleaseTexture();
                return;
            }

            // With no texture, the placeholder stays shown and the cover image isn't touched.
            if (_texture == null) return;
            Feng_mian_RawImage.texture = _texture;
            //适配尺寸
            ResetFengMianSize();
            Normal.SetActive(true);
            Default.SetActive(false);
        }

        void ResetFengMianSize()
        {
            // The image first takes the texture's pixel size, then the proxy fits it to the tile's
            // sizeDelta width and height.
            Feng_mian_RawImage.SetNativeSize();
            Vector2 size = gameObject.GetComponent<RectTransform>().sizeDelta;
            AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy").AdaptTextureSize(Feng_mian_RawImage, size.x, size.y);
        }


        public void Hide()
        {
            ResetState();
            gameObject.SetActive(false);
        }

        public void SetDefault()
        {
            Selected.SetActive(false);
        }

        public void SetSelected()
        {
            Selected.SetActive(true);
        }

        protected override bool NeedCheckNetwork()
        {
            return false;
        }

        protected override void OnClickAction()
        {
            base.OnClickAction();
            _onClickCallback?.Invoke(this);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ReleaseTexture();
        }

        private Texture2D _texture;

        public void ReleaseTexture()
        {
            if (_texture != null) UnityEngine.Object.Destroy(_texture);
        }
        protected VIdeoItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Children are found by path under this tile's transform; the placeholder, cover, title,
        /// badge and selection outline depend on these paths.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            this.Default = BaseView.FindObject("缺省图", this.transform);
            this.Normal = BaseView.FindObject("普通图", this.transform);
            this.Feng_mian = BaseView.FindObject("普通图/其他/Mask/封面", this.transform);
            this.Feng_mian_RawImage = this.Feng_mian.GetComponent<RawImage>();
            this.Ming_zi = BaseView.FindObject("文字底框/Text (TMP)", this.transform);
            this.Ming_zi_TextMeshProUGUI = this.Ming_zi.GetComponent<TMPro.TextMeshProUGUI>();
            this.Svip = BaseView.FindObject("SVIP", this.transform);
            this.Svip_Image = this.Svip.GetComponent<Image>();
            this.Selected = BaseView.FindObject("选中描边", this.transform);
        }
    }
}
