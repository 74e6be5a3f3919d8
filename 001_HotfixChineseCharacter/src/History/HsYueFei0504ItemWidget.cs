/*
 * Item widget holding a rocket copy: SetItem fixes its pose under the item, and ShowItem turns it
 * back on after the block hides it on a right answer.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0504ItemWidget : HsGameItemBaseWidget
    {
        public GameObject Arrow { get; private set; }

        protected HsYueFei0504ItemWidget(Transform transform) : base(transform)
        {
        }

        public override void ShowItem()
        {
            Arrow.SetActive(true);
            base.ShowItem();
        }

        public void SetItem(Transform item)
        {
            Arrow= item.gameObject;
            item.localPosition = new Vector3(2.625f, 15.5f, -66.9f);
            item.localEulerAngles = new Vector3(0, 0, -41.84f);
            item.localScale = Vector3.one * 525;

            // The rocket also becomes the transform that the inherited _shakeTran refers to.
            _shakeTran = item;
        }
    }
}
