/*
 * Item widget that holds the shovel's Animator and dig effect for one answer slot. SetItem must
 * run before ShowItem, since ShowItem restores the tool to the pose SetItem recorded.
 */
using DG.Tweening;

using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBinMaYong0202ItemWidget : HsGameItemBaseWidget
    {
      

        public Animator ToolAnim { get; private set; }

        public GameObject Effect { get; private set; }

        private Vector3 _oriPos;

        protected HsBinMaYong0202ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform tool, GameObject effect)
        {
            // These fixed local values place the shovel inside the slot; _oriPos snapshots the
            // resulting position for later resets.
            tool.localPosition = new Vector3(-118, -208, 4);
            tool.localEulerAngles = new Vector3(0, 200, 15);
            tool.localScale = Vector3.one * 350;
            ToolAnim = tool.GetComponent<Animator>();
            Effect = effect;
            Effect.SetActive(false);
            _oriPos = ToolAnim.transform.localPosition;
            // The tool becomes the shake target, so a wrong-answer shake moves the shovel.
            _shakeTran=tool;
        }

        public override void ShowItem()
        {
            // The block slides the tool off screen after a dig, so it is put back before the slot
            // is shown again.
            ToolAnim.transform.localPosition = _oriPos;
            base.ShowItem();     
        }
    }
}
