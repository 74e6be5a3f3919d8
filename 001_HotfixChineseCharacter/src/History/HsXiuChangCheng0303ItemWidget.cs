/*
 * Answer item that carries a brick copy under it. SetItem fixes the brick's local pose and scale
 * and makes it both Effect and the shake target. ShowItem re-enables the brick, because the block
 * hides it when the answer is right.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0303ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        protected HsXiuChangCheng0303ItemWidget(Transform transform) : base(transform)
        {
            
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            Effect.localPosition = new Vector3(-12, 14, 66);
            Effect.localEulerAngles = new Vector3(134,-50,-40);
            Effect.localScale = Vector3.one * 42;

            _shakeTran = item;
        }
        public override void ShowItem()
        {
            Effect.gameObject.SetActive(true);
            base.ShowItem();
        }

    }
}
