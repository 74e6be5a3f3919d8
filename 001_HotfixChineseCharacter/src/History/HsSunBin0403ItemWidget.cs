/*
 * Item widget holding a tool animator and an effect object; it places the tool with fixed local
 * values and puts the tool back at its recorded position each time the item is shown.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0403ItemWidget : HsGameItemBaseWidget
    {
        public Animator ToolAnim { get; private set; }
        public GameObject Effect { get; private set; }

        protected HsSunBin0403ItemWidget(Transform transform) : base(transform)
        {
        }

        // 设置
        public void SetItem(Transform tool, GameObject effect)
        {
            tool.localPosition = new Vector3(-118f, -208f, 4f);
            tool.localEulerAngles = new Vector3(0f, 200f, 15f);
            tool.localScale = Vector3.one * 350f;
            ToolAnim = tool.GetComponent<Animator>();
            Effect = effect;
            Effect.transform.localScale = Vector3.one * 0.4f;
            Effect.SetActive(false);
            // The placed position is recorded so that ShowItem can return the tool after the block
            // moves it away.
            _oriPos = ToolAnim.transform.localPosition;
            // The base widget's _shakeTran is pointed at the tool.
            _shakeTran = tool;
        }

        Vector3 _oriPos;
        public override void ShowItem()
        {
            ToolAnim.transform.localPosition = _oriPos;
            base.ShowItem();
        }
    }
}
