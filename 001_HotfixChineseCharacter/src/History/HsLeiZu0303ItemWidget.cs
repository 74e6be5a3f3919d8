/*
 * Wraps one answer item's 3D object. It records the object's starting local position, rotation and
 * scale, keeps the object hidden at zero scale, and restores it with a 0.3 s grow tween when the
 * item is shown.
 */
namespace Hotfix.ChineseCharacter.History
{
    using UnityEngine;
    using DG.Tweening;

    public class HsLeiZu0303ItemWidget : HsGameItemBaseWidget
    {
        public Transform FruitTransform { get; private set; }
        private Vector3 _originPos;
        private Vector3 _originScale;
        private Quaternion _oriQua;

        protected HsLeiZu0303ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Must be called before ShowItem, since ShowItem reads FruitTransform and the recorded
        /// values. It also aims the base shake at this object with a small amplitude and 15
        /// vibrations.
        /// </summary>
        public void SetItem(Transform item)
        {
            FruitTransform = item;
            _originPos = FruitTransform.localPosition;
            _originScale = FruitTransform.localScale;
            _oriQua = FruitTransform.localRotation;
            FruitTransform.localScale = Vector3.zero;
            _shakeVec3 = new Vector3(0.05f, 0.05f, 0.05f);
            _shakeVibrato = 15;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            base.ShowItem();
            FruitTransform.localPosition = _originPos;
            FruitTransform.localRotation = _oriQua;
            FruitTransform.DOScale(_originScale, 0.3f).SetLink(FruitTransform.gameObject);
        }

        public override void Hide()
        {
            base.Hide();
            // Guards against Hide being called before SetItem has assigned FruitTransform.
            if (FruitTransform != null)
            {
                FruitTransform.localScale = Vector3.zero;
            }
        }
    }
}
