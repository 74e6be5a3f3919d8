/*
 * Item widget that holds a flagon copy: SetItem stores it as Flagon, gives it a fixed local pose
 * at 504 scale and makes it the shake target, and ShowItem turns it on before the base show runs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0403ItemWidget : HsGameItemBaseWidget
    {
        public Transform Flagon { get; private set; }

        protected HsLiBai0403ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Flagon = item;
            item.localPosition = new Vector3(0, -66f, 112f);
            item.localEulerAngles = new Vector3(-18.406f, -37.193f, 13.474f);
            item.localScale = Vector3.one * 504;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Flagon.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
