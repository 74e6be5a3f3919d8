/*
 * Marks a hole that a flower jumps into. InitFinder finds the child point where the flower lands,
 * and Initialize turns holeRange into an x interval around that point.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6735
{
    public class HoleForFlowerItem : BaseWidgetWithSObject
    {
        public Transform FlowerPoint { get; private set; }

        public Transform Hole { get; private set; }

        public bool isGetFlower;

        public float flowerJumpDuration = 0.5f;

        //坑的范围
        public Vector2 holeRange = new Vector2(0.7f, 0.6f);

        protected HoleForFlowerItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            FlowerPoint = BaseView.FindObject("花点", transform).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // holeRange starts as left and right offsets and becomes absolute world x bounds. With
            // the point at x = 2 it becomes (1.3, 2.6). This relies on FlowerPoint being found
            // already, and running it twice would shift the bounds again.
            holeRange = new Vector2(FlowerPoint.position.x - holeRange.x, FlowerPoint.position.x + holeRange.y);
            Hole = transform;
        }

        public HoleForFlowerItem SetData(float flowerJumpDuration)
        {
            this.flowerJumpDuration = flowerJumpDuration;
            return this;
        }
    }
}
