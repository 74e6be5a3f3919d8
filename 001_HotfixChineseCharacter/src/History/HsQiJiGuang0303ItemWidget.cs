/*
 * Item widget that owns the straw prefab instance made for it, sets that instance's local offset,
 * half-turn rotation and scale, makes it the shake target, and turns it back on whenever the item
 * is shown.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0303ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        protected HsQiJiGuang0303ItemWidget(Transform transform) : base(transform)
        {
        }

        public override void ShowItem()
        {
            base.ShowItem();
            // The block hides the instance on a correct answer, so showing the item must
            // reactivate it.
            Effect.gameObject.SetActive(true);
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            Effect.localPosition = new Vector3(0f, -53f, 0f);
            Effect.localEulerAngles = new Vector3(0f, 180f, 0f);
            Effect.localScale = Vector3.one * 140f;
            _shakeTran = item;
        }
    }
}
