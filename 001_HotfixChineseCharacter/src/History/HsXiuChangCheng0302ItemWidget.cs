/*
 * Holds one slot's bucket, bucket water, soil pile and pour-effect holder, and shows either the
 * bucket or the soil depending on `isWater`. `SetItem` records the starting poses that `ShowItem`
 * restores each round, so objects moved or hidden by the block's animations reappear in place. The
 * shown object is scaled up from zero and becomes the shake target, and `Hide` hides both objects.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0302ItemWidget : HsGameItemBaseWidget
    {
        public Transform ShuiTong { get;private set; }
        public Transform Water { get;private set; }
        public Transform ShaDui { get;private set; }
        public GameObject Effect { get;private set; }
        /// <summary>
        /// Set by the block before items are initialised; decides which object `ShowItem` shows.
        /// </summary>
        public bool isWater;
        private Vector3 _oriShaScale;
        private Vector3 _oriShapos;
        private Transform _currentTrans;
        private Vector3 _oriShuiScale;
        private Vector3 _oriShuipos;
        private Vector3 _oriShuiTongRotate;
        protected HsXiuChangCheng0302ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform shuiTong, Transform water, Transform shaDui,GameObject effect)
        {
            ShuiTong = shuiTong;
            Water = water;
            ShaDui = shaDui;
            Effect = effect;
            _oriShuiScale = ShuiTong.localScale;
            _oriShuipos = ShuiTong.position;
            // A fixed rotation rather than the bucket's current one; it matches the angle the
            // block rotates the bucket back to after pouring.
            _oriShuiTongRotate = new Vector3(0, 180, 0);
            _oriShaScale = ShaDui.localScale;
            _oriShapos = ShaDui.position;
            // Shake offset used by the base widget on the object set as `_shakeTran`.
            _shakeVec3 = new Vector3(0.1f, 0.1f, 0f);
        }

        public override void ShowItem()
        {
            if (isWater)
            {
                ShaDui.gameObject.SetActive(false);
                ShuiTong.gameObject.SetActive(true);
                ShuiTong.localScale = Vector3.zero;
                ShuiTong.position = _oriShuipos;
                ShuiTong.DOScale(_oriShuiScale, 0.3f).SetLink(ShuiTong.gameObject);
                // A zero-duration rotate snaps away any tilt left from the previous pour.
                ShuiTong.DOLocalRotate(_oriShuiTongRotate,0).SetLink(ShuiTong.gameObject);
                _currentTrans = ShuiTong;
            }
            else
            {
                ShuiTong.gameObject.SetActive(false);
                ShaDui.gameObject.SetActive(true);
                ShaDui.localScale = Vector3.zero;
                ShaDui.position = _oriShapos;
                ShaDui.DOScale(_oriShaScale, 0.3f).SetLink(ShaDui.gameObject);
                _currentTrans = ShaDui;
            }
            // Set before `base.ShowItem` so the base acts on the object shown this round.
            _shakeTran = _currentTrans;
            base.ShowItem();
        }

        public override void Hide()
        {
            base.Hide();
            // Null-conditional because `SetItem` runs only when the effect prefab loaded, so these
            // may be unset.
            ShaDui?.gameObject.SetActive(false);
            ShuiTong?.gameObject.SetActive(false);
        }
    }
}
