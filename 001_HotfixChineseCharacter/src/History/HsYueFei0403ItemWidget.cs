/*
 * Answer item widget that shows its own spear copy, reparented under the widget with a fixed local
 * pose, scale 200 and the widget's layer.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0403ItemWidget : HsGameItemBaseWidget
    {
        public Transform Spear { get; private set; }
        
        protected HsYueFei0403ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetSpear(Transform spear)
        {
            Spear = spear;
            spear.SetParent(transform);
            spear.localPosition = new Vector3(25,27,5);
            spear.localEulerAngles = new Vector3(-52,-67,-380);
            spear.localScale = Vector3.one * 200;
            var obj = spear.gameObject;
            obj.SetActive(true);
            obj.layer = transform.gameObject.layer;
        }

        public override void ShowItem()
        {
            // Re-shows the spear that the block hides when the answer is right.
            Spear.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
