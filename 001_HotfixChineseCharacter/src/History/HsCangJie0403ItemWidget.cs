/*
 * Item widget that owns one tool instance and its dig effect. SetItem places the tool, hides the
 * effect and records the tool's resulting pose. ShowItem restores that pose and shows the tool
 * again after the block's animation has moved and hidden it.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0403ItemWidget : HsGameItemBaseWidget
    {
        public Animator ToolAnim { get; private set; }
        public GameObject Effect { get; private set; }
        private Vector3 _oriPos;
        private Vector3 _oriScale;
        private Quaternion _oriQua;
        protected HsCangJie0403ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform tool, GameObject effect)
        {
            tool.localPosition = new Vector3(-118, -208, 4);
            tool.localEulerAngles = new Vector3(0, 200, 15);
            tool.localScale = Vector3.one * 350;
            ToolAnim = tool.GetComponent<Animator>();
            Effect = effect;
            Effect.transform.localScale = Vector3.one * 0.4f;
            Effect.SetActive(false);

            // Recorded after the placement above, so ShowItem returns the tool to exactly these
            // values.
            _oriPos = ToolAnim.transform.localPosition;
            _oriScale = ToolAnim.transform.localScale;
            _oriQua = ToolAnim.transform.localRotation;

            // Passes the tool to the inherited _shakeTran field.
            _shakeTran = tool;
        }

        public override void ShowItem()
        {
            base.ShowItem();
            ToolAnim.transform.localPosition = _oriPos;
            ToolAnim.transform.localScale = _oriScale;
            ToolAnim.transform.localRotation = _oriQua;
            ToolAnim.gameObject.SetActive(true);
        }
    }
}
