/*
 * Item widget holding a knife clone as Sword, which takes the item's layer and gets a fixed local
 * scale, rotation and position each time the item is shown.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaiLun0202ItemWidget : HsGameItemBaseWidget
    {
        public Transform Sword { get; private set; }

        protected HsCaiLun0202ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform tf)
        {
            Sword = tf;
            tf.gameObject.SetActive(true);
            // Matching layers puts the clone under the same camera culling mask as the item.
            tf.gameObject.layer = gameObject.layer;
        }

        public override void ShowItem()
        {
            // SetItem must have run first; otherwise Sword is null here.
            Sword.localScale = Vector3.one * 500f;
            Sword.localEulerAngles = new Vector3(0, 180, 35);
            Sword.localPosition = new Vector3(15.7f, 3, 33);
            Sword.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
