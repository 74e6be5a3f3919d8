/*
 * Item widget that holds the bamboo copy given by the block, places it with fixed local values,
 * makes it the shake target and shows it again whenever the item is shown.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0204ItemWidget : HsGameItemBaseWidget
    {
        public GameObject Bamboo { get; private set; }

        protected HsLiBing0204ItemWidget(Transform transform) : base(transform)
        {
        } 

        public void SetItem(Transform item)
        {
            Bamboo = item.gameObject;
            item.localPosition = new Vector3(-109, -204, 0);
            item.localEulerAngles = new Vector3(0, 180, 16.34f);
            item.localScale = 192*Vector3.one;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Bamboo.SetActive(true);
            base.ShowItem();
        }
    }
}
