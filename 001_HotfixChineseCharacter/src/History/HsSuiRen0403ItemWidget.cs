/*
 * Wraps a sword transform in an item widget: SetItem adopts a transform, activates it and copies
 * this widget's layer onto it. ShowItem then places it at a fixed local pose before base display
 * runs.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0403ItemWidget : HsGameItemBaseWidget
    {
        public Transform Sword { get; private set; }

        protected HsSuiRen0403ItemWidget(Transform transform): base(transform)
        {
        }

        public void SetItem(Transform tf)
        {
            Sword = tf;
            tf.gameObject.SetActive(true);
            tf.gameObject.layer = gameObject.layer;
        }

        public override void ShowItem()
        {
            // SetItem must run first, or Sword is null here; the pose is set before base.ShowItem
            // so the sword already sits in place when shown.
            Sword.localScale = Vector3.one * 500;
            Sword.localEulerAngles = new Vector3(0, 180, 35);
            Sword.localPosition = new Vector3(15.7f, 3, 33);
            Sword.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
