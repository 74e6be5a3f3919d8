/*
 * Pooled widget that marks a grid cell by placing its own transform at that cell's world position.
 * FindOutside looks up the pool container outside the widget's hierarchy and stores it as
 * OriParent. ResetItem clears cell and returns the carpet to its parent's origin before the base
 * reset runs.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8 {
    public class CarpetItem : ItemInPoolBaseWidget {
        public Transform Carpet { get; private set; }
        public Transform OriParent { get; private set; }
        public GameObject ShowEffect { get; private set; }
        public GameObject HideEffect { get; private set; }
        public CellItem cell;
        protected CarpetItem(Transform transform) : base(transform) {
        }

        protected override void InitFinder() {
            base.InitFinder();
            Carpet = transform;
        }

        public void FindOutside(Transform outParent) {
            OriParent = BaseView.FindObject("GivingGifts/[地毯池]", outParent).transform;
        }

        public override void ResetItem() {
            cell = null;
            Carpet.localPosition = Vector3.zero;
            base.ResetItem();
        }
        /// <summary>
        /// Only moves the carpet; it does not store c in cell.
        /// </summary>
        public void SetCell(CellItem c) {
            Carpet.position = c.Cell.position;
        }
    }
}
