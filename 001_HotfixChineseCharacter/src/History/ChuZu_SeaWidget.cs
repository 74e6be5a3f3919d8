/*
 * Lowers a sea surface in equal steps. Setup snaps it to a starting height, and each OnChangeOcean
 * call slides it one twelfth of the way further down over half a second.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History {
    public class ChuZu_SeaWidget : BaseWidget
    {
        public const string AB = "hsmapchuzu.seg/prefab/chuzu_sea.prefab";
        
        public GameObject OceanTrans { get; private set; }
        
        private Transform _oceanTrans;
        private float _deltaTime;
        private float _oriValue;
        private float _endValue;
        private float _deltaValue;
        
        protected override void Initialize()
        {
            _deltaTime = 0.5f;
            _oriValue = -3.5f;
            _endValue = -4.986f;
            // Relies on OceanTrans, which InitFinder assigns, so InitFinder must have run first.
            _oceanTrans = OceanTrans.transform;
            _oceanTrans.DOLocalMoveY(_oriValue, 0).SetLink(_oceanTrans.gameObject);
            // (-4.986 - -3.5) / 12 ≈ -0.124, so twelve finished steps take the sea from -3.5 to
            // -4.986.
            _deltaValue = (_endValue - _oriValue) / 12;
        }

        public void OnChangeOcean()
        {
            // Stops a running step without jumping it to its end, so the next relative move starts
            // from the sea's current height.
            _oceanTrans.DOKill(false);
            _oceanTrans.DOLocalMoveY(_deltaValue, _deltaTime).SetRelative().SetLink(_oceanTrans.gameObject);
        }
        
        protected ChuZu_SeaWidget(Transform transform) : base(transform) {}

        protected override void InitFinder()
        {
            base.InitFinder();
            OceanTrans = FindObject("场景/海面", transform);
        }
    }
}
