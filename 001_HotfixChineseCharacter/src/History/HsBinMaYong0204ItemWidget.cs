/*
 * Item widget holding the prefab clone that flies off as a track piece; SetItem fixes its local
 * pose and makes it the shake target, and ShowItem shows it again after the block hid it on a
 * right answer.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBinMaYong0204ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        protected HsBinMaYong0204ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            Effect.localPosition = Vector3.zero;
            Effect.localEulerAngles = new Vector3(45, -25, 45);
            Effect.localScale = Vector3.one * 168;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Effect.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
