/*
 * Item widget that holds a shovel animator and a dig effect for the digging round. The block calls
 * SetItem once after making both objects. That fixes the tool's pose and hides the effect.
 * ShowItem puts the tool back at that pose, because answering moves it away.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0403ItemWidget: HsGameItemBaseWidget
    {
        public Animator ToolAnima { get; private set; }
        public GameObject Effect { get; private set; }
        private Vector3 _oriToolPos;
        protected HsZhengHe0403ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform tool, GameObject effect)
        {
            // Fixed local pose and scale for the tool under the item.
            tool.localPosition = new Vector3(-118, -208, 4);
            tool.localEulerAngles = new Vector3(0, 200, 15);
            tool.localScale = Vector3.one * 350;
            ToolAnima = tool.GetComponent<Animator>();
            // Saved after the pose is set, so it equals (-118, -208, 4).
            _oriToolPos = ToolAnima.transform.localPosition;
            Effect = effect;
            Effect.SetActive(false);
            Effect.transform.localScale = Vector3.one * 0.4f;
            // Hands the tool to the base class's _shakeTran field.
            _shakeTran = tool;
        }

        public override void ShowItem()
        {
            // Needs SetItem to have run first; otherwise ToolAnima is null.
            ToolAnima.transform.localPosition = _oriToolPos;
            ToolAnima.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
