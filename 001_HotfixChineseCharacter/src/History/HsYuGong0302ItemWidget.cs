/*
 * Item widget that owns one shovel and its dig effect: SetItem poses the shovel, caches its
 * Animator and pose, and attaches the effect hidden and shrunk. ShowItem puts the shovel back in
 * that pose and reactivates it, because the block moves it away and hides it on a correct answer.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0302ItemWidget : HsGameItemBaseWidget
    {
        #region 初始化
        public Transform Tool { get; private set; }
        public Animator ToolAnim { get; private set; }
        public GameObject Effect { get; private set; }

        private Vector3 _oriPos, _oriRot, _oriScl;

        protected HsYuGong0302ItemWidget(Transform transform) : base(transform)
        {
        }

        public override void ShowItem()
        {
            base.ShowItem();
            Tool.localPosition = _oriPos;
            Tool.localEulerAngles = _oriRot;
            Tool.localScale = _oriScl;
            Tool.gameObject.SetActive(true);
        }

        public void SetItem(Transform tool, GameObject effect)
        {
            Tool = tool;
            // The shovel prefab's root needs an Animator for the block's dig trigger.
            ToolAnim = tool.GetComponent<Animator>();
            tool.localPosition = new Vector3(-118, -208, 4);
            tool.localEulerAngles = new Vector3(0, 200, 15);
            tool.localScale = Vector3.one * 350;
            // Read after posing, so ShowItem restores these values.
            _oriPos = Tool.localPosition;
            _oriRot = Tool.localEulerAngles;
            _oriScl = Tool.localScale;
            Effect = effect;
            Effect.SetActive(false);
            // Local scale under a shovel scaled by 350.
            Effect.transform.localScale = Vector3.one * 0.4f;

            // The base widget's shake acts on the shovel.
            _shakeTran = tool;
        }
        #endregion
    }
}
