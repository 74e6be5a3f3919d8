/*
 * Holds the lightning-rod model for one answer item. SetItem places it at a fixed local pose and
 * makes it the shake target. ShowItem re-activates it, because the block hides it when an answer
 * is right.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunSiMiao0503ItemWidget : HsGameItemBaseWidget
    {
        public Transform LightningRod { get; private set; }

        protected HsSunSiMiao0503ItemWidget(Transform transform) : base(transform)
        {
        }

        public override void ShowItem()
        {
            LightningRod.gameObject.SetActive(true);
            base.ShowItem();
        }

        public void SetItem(Transform item)
        {
            LightningRod = item;
            item.localPosition = new Vector3(41, -52, 48);
            item.localEulerAngles = new Vector3(26.256f, 168.707f, -35.562f);
            item.localScale = Vector3.one * 280;
            _shakeTran = item;
        }
    }
}
