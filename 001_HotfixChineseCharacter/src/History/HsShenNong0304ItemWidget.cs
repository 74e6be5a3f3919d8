/*
 * Places the Jian transform at a fixed pose, records that pose and restores it each time the item
 * is shown. SetItem must run before ShowItem, or Jian is null there.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0304ItemWidget : HsGameItemBaseWidget
    {
        private Vector3 _oriPos;
        private Vector3 _oriScale;
        private Quaternion _oriRotation;

        public Transform Jian { get; private set; }

        protected HsShenNong0304ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Jian = item;
            item.localPosition = new Vector3(-9f, 10f, 0);
            item.localEulerAngles = new Vector3(0, 0, 40);
            item.localScale = 490 * Vector3.one;
            // The pose is read back after the fixed placement above, so ShowItem always resets
            // Jian to (-9, 10, 0), a 40 degree Z rotation and scale 490.
            _oriPos = Jian.localPosition;
            _oriScale = Jian.localScale;
            _oriRotation = Jian.localRotation;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            base.ShowItem();
            Jian.localPosition = _oriPos;
            Jian.localRotation = _oriRotation;
            Jian.localScale = _oriScale;
            Jian.gameObject.SetActive(true);
        }
    }
}
