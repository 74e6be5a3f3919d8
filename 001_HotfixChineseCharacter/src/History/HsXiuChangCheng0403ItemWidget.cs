/*
 * Item widget that holds the arrow instance made by the 0403 block. It sets the arrow's fixed
 * local pose and scale and uses it as the shake target. ShowItem reactivates the arrow after the
 * block has deactivated it on a right answer.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0403ItemWidget : HsGameItemBaseWidget
    {
        public  Transform Effect { get; private set; }

        protected HsXiuChangCheng0403ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect                   = item;
            Effect.localPosition     = new Vector3(-9f, 10f, 25f);
            Effect.localEulerAngles  = new Vector3(0f, 0f, 40f);
            Effect.localScale        = Vector3.one * 490f;
            _shakeTran               = item;
        }
        public override void ShowItem()
        {
            Effect.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
