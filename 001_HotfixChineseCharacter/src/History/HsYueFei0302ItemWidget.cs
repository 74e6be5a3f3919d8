/*
 * Holds a shovel (Tools[0]) and a straw (Tools[1]) for one answer slot, plus the dirt effect, and
 * shows one of them at a time. SetItem allocates Tools, so it must be called before SetCurrentTool
 * or ShowItem.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0302ItemWidget : HsGameItemBaseWidget
    {
        public Transform[] Tools { get; private set; }
        public GameObject Effect { get; private set; }

        public Transform CurrentTool { get; private set; }
        public Animator ToolAnim { get; private set; }

        protected HsYueFei0302ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform tool, Transform straw, GameObject effect)
        {
            Tools = new Transform[2];
            Tools[0] = tool;
            ToolAnim = tool.GetComponent<Animator>();
            tool.localPosition = new Vector3(-118, -208, 4);
            tool.localEulerAngles = new Vector3(0, 200, 15);
            tool.localScale = Vector3.one * 350;

            Tools[1] = straw;
            straw.localPosition = new Vector3(0, 0, 39.7f);
            straw.localEulerAngles = new Vector3(0, 180, 0);
            straw.localScale = Vector3.one * 140;
            straw.gameObject.SetActive(false);

            Effect = effect;
            Effect.SetActive(false);
            Effect.transform.localScale = Vector3.one * 0.4f;
            SetCurrentTool(0);
        }
        /// <summary>
        /// Hides the previous prop and remembers the new prop's local position so ShowItem can put
        /// it back after the block has moved it. ToolAnim is refreshed only for index 0, so after
        /// switching to straw it still refers to the shovel's Animator. _shakeTran follows the
        /// current prop, so the base shake acts on it.
        /// </summary>
        public void SetCurrentTool(int index)
        {
            if (CurrentTool != null)
            {
                CurrentTool.gameObject.SetActive(false);
            }
            CurrentTool = Tools[index];
            _oriToolPos = Tools[index].localPosition;

            if (index == 0)
            {
                ToolAnim = CurrentTool.GetComponent<Animator>();
            }
            _shakeTran = CurrentTool;
        }

        /// <summary>
        /// The active prop is also turned on here, because switching tools does not activate the
        /// straw.
        /// </summary>
        public override void ShowItem()
        {
            CurrentTool.localPosition = _oriToolPos;
            CurrentTool.gameObject.SetActive(true);
            base.ShowItem();
        }

        private Vector3 _oriToolPos;
    }
}
