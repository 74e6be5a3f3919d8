/*
 * Holds an item's pestle transform and its rub effect, taken from the pestle's first child.
 * SetItem fixes the pestle's local pose and records it. ShowItem puts that pose back and hides the
 * rub effect each time the item is shown again.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0103ItemWidget : HsGameItemBaseWidget
    {
        public Transform IronPestle { get; private set; }
        private Vector3 _oriScale;
        private Vector3 _oriPos;
        private Vector3 _oriRot;

        protected HsLiBai0103ItemWidget(Transform transform) : base(transform)
        {
        }

        public GameObject RubEffect { get; private set; }
        public void SetItem(Transform item)
        {
            IronPestle = item;
            item.localPosition = new Vector3(58, -85, 46);
            item.localEulerAngles = new Vector3(0, 0, 35);
            item.localScale = new Vector3(700, 420, 700);
            _oriPos = IronPestle.localPosition;
            _oriRot = IronPestle.localEulerAngles;
            _oriScale = IronPestle.localScale;
            // SetItem needs the pestle to have at least one child.
            RubEffect = IronPestle.GetChild(0).gameObject;
            // Makes the base class's shake act on the pestle.
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // Relies on SetItem having run, since RubEffect and IronPestle are set only there.
            RubEffect.SetActive(false);
            IronPestle.localPosition = _oriPos;
            IronPestle.localEulerAngles = _oriRot;
            IronPestle.localScale = _oriScale;
            base.ShowItem();
        }
    }
}
