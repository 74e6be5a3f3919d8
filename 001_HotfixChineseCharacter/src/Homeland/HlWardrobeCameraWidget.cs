/*
 * Moves the wardrobe camera between a sprite view and decorative views using three camera presets
 * read from the transform by name. Init must run first, because it registers this Camera on
 * HlWardrobeProxy as mainCamera, where the other wardrobe widgets read it. Init also loads the
 * presets and starts at the hat preset's position. Every view change kills running tweens on both
 * the transform and the camera, then tweens orthographic size and position over 0.25 s, linked to
 * this GameObject.
 */
using Babybus.Evo.InformationSave;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlWardrobeCameraWidget : BaseWidget
    {
        private HlWardrobeProxy _wardrobeProxy;
        private Babybus.Evo.InformationSave.CameraInfo.Information _spriteViewPos;
        private Babybus.Evo.InformationSave.CameraInfo.Information _decorativeHatViewPos;
        private Babybus.Evo.InformationSave.CameraInfo.Information _decorativeDecalViewPos;
        private bool _isChangeDecorateCamera;
        
        public void Init()
        {
            // 计算宽高比 判断是宽屏还是超宽屏
            if (Screen.width * 1.0f / Screen.height < 16d / 9d)
            {
                // Screens narrower than 16:9, such as 4:3 at 1.33, keep a single decorative view;
                // wider ones, such as 2340x1080 at 2.17, switch between the hat and sticker
                // presets.
                _isChangeDecorateCamera = false;
            }
            else
            {
                _isChangeDecorateCamera = true;
            }
            
            _wardrobeProxy = AppCore.Facade.GetProxy<HlWardrobeProxy>("HlWardrobeProxy");
            _wardrobeProxy.mainCamera = transform.GetComponent<Camera>();
            _spriteViewPos = transform.GetCameraInformation("精灵镜头");
            _decorativeHatViewPos = transform.GetCameraInformation("装饰帽子镜头");
            _decorativeDecalViewPos = transform.GetCameraInformation("装饰贴纸镜头");
            
            // Only the position is set here; the orthographic size stays as the camera had it
            // until the first change call tweens it.
            transform.position = _decorativeHatViewPos.position;
        }

        /// <summary>
        /// The callback runs before the camera starts moving, whereas ChangeToDecorativeView runs
        /// it after the move completes.
        /// </summary>
        public void ChangeToSpriteView(System.Action action)
        {
            action?.Invoke();
            
            // Killing both sets of tweens keeps an earlier view change from competing with this
            // one.
            transform.DOKill();
            _wardrobeProxy.mainCamera.DOKill();

            
            _wardrobeProxy.mainCamera.DOOrthoSize(_spriteViewPos.orthographicSize, 0.25f)
                .SetLink(gameObject);
            transform.DOMove(_spriteViewPos.position, 0.25f).SetLink(gameObject);
        }
        
        public void ChangeToDecorativeView(SpriteDecorateType type, System.Action action)
        {
            transform.DOKill();
            _wardrobeProxy.mainCamera.DOKill();

            //宽屏 镜头不换
            if (!_isChangeDecorateCamera)
            {
                    // On narrow screens every type uses the hat preset, and the callback runs when
                    // the move completes.
                    _wardrobeProxy.mainCamera.DOOrthoSize(_decorativeHatViewPos.orthographicSize, 0.25f)
                        .SetLink(gameObject);

                    transform.DOMove(_decorativeHatViewPos.position, 0.25f).SetLink(gameObject).OnComplete(() =>
                    {
                        action?.Invoke();
                    });
                    return;
            }
            
            // Only the three listed types move the camera; any other value starts no tween and
            // never invokes action.
            switch (type)
            {
                case SpriteDecorateType.头饰:
                case SpriteDecorateType.帽子:
                    _wardrobeProxy.mainCamera.DOOrthoSize(_decorativeHatViewPos.orthographicSize, 0.25f)
                        .SetLink(gameObject);

                    transform.DOMove(_decorativeHatViewPos.position, 0.25f).SetLink(gameObject).OnComplete(() =>
                    {
                        action?.Invoke();
                    });
                    break;
                case SpriteDecorateType.贴贴纸:
                    _wardrobeProxy.mainCamera.DOOrthoSize(_decorativeDecalViewPos.orthographicSize, 0.25f)
                        .SetLink(gameObject);

                    transform.DOMove(_decorativeDecalViewPos.position, 0.25f).SetLink(gameObject).OnComplete(() =>
                    {
                        action?.Invoke();
                    });
                    break;
            }
        }

        protected HlWardrobeCameraWidget(Transform transform) : base(transform)
        {
        }
    }
}
