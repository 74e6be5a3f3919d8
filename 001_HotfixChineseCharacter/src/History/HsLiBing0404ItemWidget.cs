/*
 * Holds an item's paired tools and restores them between rounds. SetTool must run before ShowItem.
 * It stores the 3D tool and the UI tool, finds the 3D tool's animator and effect anchor, records
 * the 3D tool's parent and local pose, and places the UI tool at a fixed pose. ShowItem undoes
 * what a correct answer does to the 3D tool by hiding it, reparenting it and restoring the
 * recorded pose, and shows the UI tool again.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform ToolUITran { get; private set; }
        public Transform Tool3dTran { get; private set; }
        //特效位置Tran
        public Transform EffectPosTran { get; private set; }
        public Animator ToolAnim { get; private set; }
        public Transform OriTool3dParent { get; private set; }

        private Vector3 _oriLoTool3dPos;
        private Vector3 _oriLoTool3dEuler;
        private Vector3 _oriLoTool3dScale;

        protected HsLiBing0404ItemWidget(Transform transform) : base(transform) { }

        public void SetTool(Transform tool3d, Transform toolUI)
        {
            Tool3dTran = tool3d;
            ToolUITran = toolUI;
            EffectPosTran = tool3d.Find("hanzi_gaozi_00/hanzi_gaozi_01");
            OriTool3dParent = Tool3dTran.parent;
            ToolAnim = Tool3dTran.GetComponent<Animator>();
            // The UI tool gets a fixed local pose and a uniform scale of 840 under its item.
            ToolUITran.localPosition = new Vector3(-70f, -248f, 0f);
            ToolUITran.localEulerAngles = new Vector3(0, -68.44f, 0);
            ToolUITran.localScale = Vector3.one * 840;
            // These recorded values let ShowItem put the 3D tool back after a correct answer has
            // moved it onto a stone and thrown it aside.
            _oriLoTool3dPos = Tool3dTran.localPosition;
            _oriLoTool3dEuler = Tool3dTran.localEulerAngles;
            _oriLoTool3dScale = Tool3dTran.localScale;
            _shakeTran = toolUI;
        }

        public override void ShowItem()
        {
            ToolUITran.gameObject.SetActive(true);
            Tool3dTran.gameObject.SetActive(false);
            Tool3dTran.SetParent(OriTool3dParent);
            Tool3dTran.localPosition = _oriLoTool3dPos;
            Tool3dTran.localEulerAngles = _oriLoTool3dEuler;
            Tool3dTran.localScale = _oriLoTool3dScale;
            base.ShowItem();
        }
    }
}
