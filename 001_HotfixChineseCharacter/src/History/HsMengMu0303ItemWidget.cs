/*
 * Item widget that wraps one instantiated watermelon, giving it a fixed local pose under the item
 * and making it the shake target.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class HsMengMu0303ItemWidget: HsGameItemBaseWidget
    {
        public Transform Watermelon { get; private set; }

        protected HsMengMu0303ItemWidget(Transform transform) : base(transform)
        {

        }

        public void SetItem(Transform item)
        {
            Watermelon = item;
            item.localPosition= new Vector3(0, -55, 104);
            item.localEulerAngles = Vector3.zero;
            item.localScale=Vector3.one*343;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // Reactivates the watermelon that the block hides on a right answer, before the base
            // shows the item.
            Watermelon.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
