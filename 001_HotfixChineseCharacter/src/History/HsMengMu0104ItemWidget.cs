/*
 * Holds the medicine model attached to one answer item and records its starting pose when it is
 * attached. Each time the item is shown again after being animated away, it restores that pose.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform Medicine { get; private set; }
        Vector3 _oriScle;
        Vector3 _oriPos;
        protected HsMengMu0104ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Medicine = item;
            item.localPosition = Vector3.zero;
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one * 1.4f;

            _oriScle = Medicine.localScale;
            _oriPos = Medicine.localPosition;

            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // Restoring is needed because the block's right-answer animation moves the medicine
            // and sets its scale to zero.
            Medicine.localPosition = _oriPos;
            Medicine.localScale = _oriScle;
            Medicine.gameObject.SetActive(true);

            base.ShowItem();
        }
    }
}
