/*
 * Gives access to the renderer of a road sign mesh, so callers can read or swap its material and
 * property block. InitSineRd finds the renderer on the first GetMat or SetMat call and picks one
 * of two child paths by `isBig`. GetPropertyBlock and SetPropertyBlock use the cached renderer, so
 * one of those two calls must come first.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix
{
    public class RoadSignWidget : BaseWidget
    {
        #region 正弦波
        private Renderer _sineRd;
        public Material GetMat(bool isBig)
        {
            InitSineRd(isBig);
            // Returns the shared material asset. Editing it affects every renderer that uses it.
            return _sineRd.sharedMaterial;
        }

        public void SetMat(Material m,bool isBig)
        {
            InitSineRd(isBig);
            // Assigning `.material` gives this renderer its own material instance.
            _sineRd.material = m;
        }
        public void GetPropertyBlock(MaterialPropertyBlock mpb)
        {
            _sineRd.GetPropertyBlock(mpb);
        }
        public void SetPropertyBlock(MaterialPropertyBlock mpb)
        {
            _sineRd.SetPropertyBlock(mpb);
        }
        private void InitSineRd(bool isBig)
        {
            // Once the renderer is cached, `isBig` on later calls is ignored.
            if (_sineRd != null)
            {
                return;
            }

            if (isBig)
            {
                _sineRd = BaseView.FindObject("宝莎拉蒂-主场景-大指路牌", transform).GetComponent<Renderer>();
            }
            else
            {
                _sineRd = BaseView.FindObject("宝莎拉蒂@路牌_NOani_0/宝莎拉蒂-主场景-指路牌02", transform).GetComponent<Renderer>();
            }


        }
        #endregion

        protected RoadSignWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
