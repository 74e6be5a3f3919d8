/*
 * Wraps an answer slot that holds an instantiated tool and its effect. SetItem puts the tool at a
 * fixed local pose, records that pose and hides the effect. ShowItem restores the recorded pose
 * and reactivates the tool, undoing the block's fly-and-hide, before calling the base show.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunSiMiao0103ItemWidget : HsGameItemBaseWidget
    {
        public Animator ToolAnima { get; private set; }
        public GameObject Effect { get; private set; }

        private Vector3 _oriPos;
        private Vector3 _oriRot;

        protected HsSunSiMiao0103ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform tool, GameObject effect)
        {
            tool.localPosition = new Vector3(-118f,-208f,4f);
            tool.localEulerAngles = new Vector3(0, 200, 15);
            tool.localScale = Vector3.one * 350;
            ToolAnima = tool.GetComponent<Animator>();
            _oriPos = ToolAnima.transform.localPosition;
            // The rotation is recorded in world space and ShowItem restores it in world space,
            // while the position is kept in local space.
            _oriRot = ToolAnima.transform.eulerAngles;

            Effect = effect;
            Effect.SetActive(false);
            Effect.transform.localScale = Vector3.one * 0.4f;
            // The tool transform is assigned to _shakeTran.
            _shakeTran = tool;
        }

        public override void ShowItem()
        {
            ToolAnima.transform.localPosition = _oriPos;
            ToolAnima.transform.eulerAngles = _oriRot;
            ToolAnima.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
