/*
 * Holds the flag instance that the block creates under this item, places it at a fixed local pose
 * and makes it the shake target. ShowItem turns the flag back on, since the block hides it on a
 * correct answer; it relies on SetItem having run first.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0304ItemWidget : HsGameItemBaseWidget
    {
        public Transform Flag { get; private set; }

        protected HsQiJiGuang0304ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Flag = item;
            item.localPosition = new Vector3(0f, -72f,37f);
            item.localEulerAngles = new Vector3(-20f, 0f, 0f);
            item.localScale = Vector3.one*73.8696f;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            base.ShowItem();
            Flag.gameObject.SetActive(true);
        }
    }
}
