/*
 * One square of the character's grid. It holds integer coordinates set by SetXY, the floor item it
 * carries and an integer Type. BoyNinControl reads Type to decide whether a move walks, picks up
 * an item or stops, and writes -1 or 0 as the character leaves or enters.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8 {
    public class CellItem : BaseWidgetWithSObject {
        public Transform Cell { get; private set; }
        public GameObject InCellTarget { get; private set; }
        public int x, y;
        public ItemOnFloor item;
        public GrandPaNinControl grandPa;
        public ItemInPoolBaseWidget hideEffect;
        protected CellItem(Transform transform) : base(transform) {
        }

        private int _type;
        /// <summary>
        /// The setter logs every new value while isCheckType is true.
        /// </summary>
        public int Type {
            get => _type;
            set {
                _type = value;
                if (isCheckType) XPI.Log.Info(_type);
            }
        }
        public bool isCheckType;
        private void Awake() {

        }
        protected override void Initialize() {
            base.Initialize();

            // Cell is the widget's own transform; BoyNinControl and CarpetItem read its world
            // position.
            Cell = transform;
        }

        protected override void InitFinder() {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent) {
        }

        public void SetXY(int xx, int yy) {
            x = xx;
            y = yy;
        }
    }
}
