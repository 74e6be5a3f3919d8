/*
 * Item widget for the water round that holds its own ladle model as a child. It fixes the ladle's
 * pose, re-shows it when the item is shown, and makes it the shake target.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunSiMiao0202ItemWidget : HsGameItemBaseWidget
    {
        public Transform Ladle { get; private set; }
        protected HsSunSiMiao0202ItemWidget(Transform transform) : base(transform)
        {

        }

        public void SetItem(Transform item)
        {
            Ladle = item;
            // Every call to SetItem gives the ladle the same fixed pose: pushed to local z 100,
            // tilted, and scaled by 1.4.
            item.localPosition = new Vector3(0, 0, 100);
            item.localEulerAngles = new Vector3(37.8f, 31, 22);
            item.localScale = Vector3.one * 1.4f;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // The ladle is re-enabled here because the block's OnAnswerRight hides it.
            Ladle.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
