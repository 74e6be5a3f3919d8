/*
 * Holds one answer item's two scene objects, ShuiTong and ShaDui, plus its pour effect and water
 * plane, and shows whichever one the isWater flag selects. SetItem caches their starting
 * transforms, and ShowItem restores and pops in the chosen object each round. Hide shrinks both
 * away, and DownWaterPlane drains the water plane during a pour.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsNvWa0103ItemWidget:HsGameItemBaseWidget
    {
        public Transform ShuiTong { get; private set; }

        public Transform ShaDui { get; private set; }

        public GameObject Effect { get; private set; }

        public Transform WaterPlane { get; private set; }

        /// <summary>
        /// Set by the owning block before ShowItem; true shows ShuiTong, false shows ShaDui.
        /// </summary>
        public bool isWater;

        private Vector3 _oriShuiScale;

        private Vector3 _oriShuipos;

        private Vector3 _oriShuiTongRotate;

        private Vector3 _oriShaScale;

        private Vector3 _oriShapos;

        private Transform _currentTrans;
        
        /// <summary>
        /// x is the water plane's full local height, y its drained height.
        /// </summary>
        private Vector2 _waterPlaneStartAndEnd = new Vector2(0.1684012f, 0.06f);
        
        protected HsNvWa0103ItemWidget(Transform transform) : base(transform)
        {
        }
    
        /// <summary>
        /// Must run before ShowItem or DownWaterPlane. Positions are cached in world space, and the
        /// rotation is fixed to the upright pose that the block rotates back to after pouring.
        /// </summary>
        public void SetItem(Transform shuiTong, Transform shaDui, GameObject effect, Transform waterPlane)
        {
            ShuiTong = shuiTong;
            ShaDui = shaDui;
            Effect = effect;
            WaterPlane = waterPlane;
            _oriShuiScale = ShuiTong.localScale;
            _oriShuipos = ShuiTong.position;
            _oriShuiTongRotate = new Vector3(0f, 180f, 0f);
            _oriShaScale = ShaDui.localScale;
            _oriShapos = ShaDui.position;
            _shakeVec3 = new Vector3(0.1f, 0.1f, 0f);
        }

        public override void ShowItem()
        {
            if (isWater)
            {
                // Refills the plane to its start height, undoing the previous DownWaterPlane.
                WaterPlane.localPosition =
                    new Vector3(WaterPlane.localPosition.x, _waterPlaneStartAndEnd.x, WaterPlane.localPosition.z);
                WaterPlane.gameObject.SetActive(true);
                ShaDui.gameObject.SetActive(false);
                ShuiTong.gameObject.SetActive(true);
                ShuiTong.localScale = Vector3.zero;
                ShuiTong.position = _oriShuipos;
                ShuiTong.DOScale(_oriShuiScale, 0.3f).SetLink(ShuiTong.gameObject);
                // A zero-length tween clears any tilt left from an earlier pour.
                ShuiTong.DOLocalRotate(_oriShuiTongRotate, 0f).SetLink(ShuiTong.gameObject);
                _currentTrans = ShuiTong;
                // _currentTrans and _shakeTran both point at the shown object, so Hide and the
                // shake act on it.
                _shakeTran = ShuiTong;
            }
            else
            {
                ShuiTong.gameObject.SetActive(false);
                ShaDui.gameObject.SetActive(true);
                ShaDui.localScale = Vector3.zero;
                ShaDui.position = _oriShapos;
                ShaDui.DOScale(_oriShaScale, 0.3f).SetLink(ShaDui.gameObject);
                _currentTrans = ShaDui;
                _shakeTran = ShaDui;
            }
            base.ShowItem();
        }

        public override void Hide()
        {
            base.Hide();
            if (_currentTrans != null)
            {
                _currentTrans.gameObject.SetActive(false);
            }

            // The null checks let Hide run safely before SetItem has assigned the transforms.
            if (ShaDui != null)
            {
                ShaDui.localScale = Vector3.zero;
            }

            if (ShuiTong != null)
            {
                ShuiTong.localScale = Vector3.zero;
            }
        }

        public void DownWaterPlane()
        {
            // Waits 0.7 s, lowers the plane from 0.168 to 0.06 over 0.6 s, then hides it; SetDelay
            // still applies even though it is chained after OnComplete.
            WaterPlane.DOLocalMoveY(_waterPlaneStartAndEnd.y, 0.6f).SetLink(WaterPlane.gameObject).OnComplete(() =>
            {
                WaterPlane.gameObject.SetActive(false);
            }).SetDelay(0.7f);
        }
    }
}
