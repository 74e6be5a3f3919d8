/*
 * A pooled carpet marker for the board. It wraps its own transform, snaps onto a cell's world
 * position and replays a selection effect there. When returned to the pool it drops its cell link
 * and local offset. FindOutside looks up the pool parent under a given scene root.
 */
using static Hotfix.AppCore;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89c1
{
    public partial class CarpetItem : ItemInPoolBaseWidget
    {
        public Transform Carpet { get; private set; }
        public Transform OriParent { get; private set; }
        public GameObject ShowEffect { get; private set; }
        public GameObject HideEffect { get; private set; }
        public CellItem cell;

        public override void ResetItem()
        {
            cell = null;
            // Zeroes the offset under its current parent so a reused carpet starts clean.
            Carpet.localPosition = Vector3.zero;
            base.ResetItem();
        }

        public void SetCell(CellItem c)
        {
            Carpet.position = c.Cell.position;
            // Turning the effect off and then on restarts it, even if it was still playing from
            // the previous cell.
            ShowEffect.SetActive(false);
            ShowEffect.SetActive(true);
        }

        protected CarpetItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Carpet = transform;
            ShowEffect = BaseView.FindObject("路径选中", transform);
        }

        public void FindOutside(Transform outParent)
        {
            OriParent = BaseView.FindObject("[女孩见面]/[地毯池]", outParent).transform;
        }
    }
}
