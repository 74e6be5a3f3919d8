/*
 * Shows a clickable title picture whose image and link come from the GameProxy pop-up config, or
 * from fixed values when running in the editor. Initialize wires the click handler and hides the
 * object, and it stays hidden until LoadTitlePicture has loaded a sprite, so LoadTitlePicture must
 * run after initialization. A click fires the optional callback set through SetOnClickCallback and
 * then sends an open-link notification with the stored link.
 */
using System;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.StoryMap {
    public class LockedTopTitleWidget : BaseWidget {
        public Image TitlePicture_Image { get; private set; }
        private GameProxy _gameProxy;
        /// <summary>
        /// Filled by LoadTitlePicture; while it is null or empty, clicks do nothing.
        /// </summary>
        private string _link;

        private Action _onClickCallback;
        
        public LockedTopTitleWidget(Transform trans) : base(trans) { }

        protected LockedTopTitleWidget(Transform trans, object parent) : base(trans, parent) { }

        protected override void Initialize() {
            base.Initialize();
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            gameObject.OnClick(TitlePictureOnClick);
            // Starts hidden; only a LoadTitlePicture call that gets a sprite turns it on.
            gameObject.SetActive(false);
        }


        private void TitlePictureOnClick() {
            if (string.IsNullOrEmpty(_link)) {
                return;
            }
            // The callback runs before the link notification is sent.
            _onClickCallback?.Invoke();
            AppCore.Facade.SendNotification("appcmd_open_link", LoginSource.去学习弹窗, _link);
        }

        public void SetOnClickCallback(Action onClickCallback) {
            _onClickCallback = onClickCallback;
        }

        public void Hide() {
            gameObject.SetActive(false);
        }

        public async UniTask LoadTitlePicture() {
            string picUrl;
            bool displaySwitch;
            var popUpConfig = _gameProxy.GetPopUpConfig(PopUpType.去学习);
            if (XPI.Sys.Info.IsEditor) {
                displaySwitch = true;
                picUrl = "https://pictures.example/AppConfig/title-picture.png";
                _link = "?Client=OpenChineseAppScene&Type=internal{\"InternalAppScene\":\"parentcenter\",\"JsonUrlTemplateID\":242}";
            } else {
                if (popUpConfig == null) {
                    return;
                }
                
                // Only the first picture entry is read, so PopUpPics must hold at least one entry
                // here.
                picUrl = popUpConfig.PopUpPics[0].PicUrl;
                _link = popUpConfig.PopUpPics[0].Link;
                displaySwitch = popUpConfig.DisplaySwitch;
            }
            

            // With the switch off, the widget stays hidden even though _link is already set.
            if (!displaySwitch) {
                return;
            }
            

            Sprite sprite = await AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy)).LoadServerSprite(picUrl, Token);
            // The widget can be disposed while the sprite downloads; returning here keeps the
            // image from being touched afterwards.
            if (IsDisposed) {
                return;
            }
            if (sprite == null) {
                return;
            }

            TitlePicture_Image.sprite = sprite;
            // Resizes the image rect to the sprite's pixel size, so the layout follows the loaded
            // picture.
            TitlePicture_Image.SetNativeSize();

            gameObject.SetActive(true);
        }

        protected override void InitFinder() {
            base.InitFinder();
            TitlePicture_Image = transform.GetComponent<Image>();
        }
    }
}
