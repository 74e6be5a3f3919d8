/*
 * Answer item holding one needle instance. SetItem places the needle at a fixed local pose and
 * makes it the shake target. ShowItem reactivates it after the block hides it on a right answer.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0403ItemWidget : HsGameItemBaseWidget
    {
        public Transform Needle { get; private set; }
        protected HsMengMu0403ItemWidget(Transform transform) : base(transform)
        {
        }
        public void SetItem(Transform item)
        {
            Needle = item;
            item.localPosition = new Vector3(-541.8f, -191.8f, -28f);
            item.localEulerAngles = new Vector3(22.3f, -215.9f, -22.9f);
            item.localScale = Vector3.one * 784f;
            _shakeTran = item;

        }
        public override void ShowItem()
        {
            base.ShowItem();
            Needle.gameObject.SetActive(true);
        }
    }
}
