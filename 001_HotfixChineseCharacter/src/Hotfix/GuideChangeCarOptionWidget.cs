/*
 * A tappable option in the car-change guide. Its first child holds a button whose click posts a
 * notification carrying this widget, and that child's own first child shows a texture through a
 * private copy of its material. Callers set the texture, enable, disable or scale the button, and
 * finally shake or shrink the option away. Disposing destroys the copied material together with
 * its current texture.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

namespace Hotfix {
    public class GuideChangeCarOptionWidget : BaseWidget {
        public int index;

        UIBtnWidget _btn;
        ScaleWidget _scaleWidget;

        Material _mat;

        protected override void Initialize() {
            base.Initialize();

            _btn = AddWidget<UIBtnWidget>(transform.GetChild(0));
            _btn.AddClickListener(ClickOption);
        }

        void ClickOption() {
            AppCore.Facade.SendNotification("guidechangecarcmds_click_guide_change_car_option", this);
        }

        /// <summary>
        /// The image's material is copied only on the first call. Later calls just swap the texture
        /// on that copy, so other images that use the original material are never changed.
        /// </summary>
        public void SetTex(Texture tex) {
            var img = transform.GetChild(0).GetChild(0).GetComponent<Image>();
            if (null == _mat) {
                _mat = new Material(img.material);
                img.material = _mat;
            }
            _mat.mainTexture = tex;

        }

        public void ShakeAndHide() {
            _btn.SetAnimEnable(false);
            // Scale is reset to one so the shake starts from full size. The callback checks this
            // and transform because the widget may already be gone when the shake ends.
            transform.GetChild(0).localScale = Vector3.one;
            transform.GetChild(0).UIShake(() => {
                if (this != null && null != transform) {
                    Hide();
                }
            });
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902049.ogg", false);
        }

        public void Hide() {
            _btn.SetAnimEnable(false);
            transform.GetChild(0).DOScale(0, 0.3f);
        }

        public void Unenable() {
            _btn.SetEnable(false);
        }

        public void Enable() {
            _btn.SetEnable(true);
        }

        public void Scale() {
            _btn.Scale();
        }

        protected override void OnDispose() {
            base.OnDispose();
            if (null != _mat) {
                UnityEngine.Object.Destroy(_mat.mainTexture);
                UnityEngine.Object.Destroy(_mat);
                _mat = null;
            }
        }

        protected GuideChangeCarOptionWidget(Transform transform) : base(transform) {
        }

        protected override void InitFinder() {
            base.InitFinder();
        }
    }
}
