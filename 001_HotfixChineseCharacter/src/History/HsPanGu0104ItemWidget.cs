/*
 * An item widget carries an instantiated cotton model, posed at a fixed local offset, rotation and
 * scale, and assigns it to _shakeTran.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsPanGu0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform cotton;
        private Vector3 _oriLoCottonScale;
        protected HsPanGu0104ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform tf)
        {
            cotton = tf;
            cotton.localPosition = new Vector3(0f, -45.9f, 0f);
            cotton.localEulerAngles = new Vector3(0f, 180f, 0f);
            cotton.localScale = Vector3.one * 1120f;
            _oriLoCottonScale = cotton.localScale;
            _shakeTran = cotton;
        }

        public override void ShowItem()
        {
            // Restores the scale that the block's ApplyMedicine zeroed when it used this cotton.
            cotton.localScale = _oriLoCottonScale;
            base.ShowItem();
        }

    }
}
