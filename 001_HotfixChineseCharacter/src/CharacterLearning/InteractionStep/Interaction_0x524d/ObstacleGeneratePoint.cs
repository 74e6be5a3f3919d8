/*
 * Wraps a spawn-point transform so MapOfSnowFieldItem can shuffle a list of these points and
 * parent obstacles to each Point.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public class ObstacleGeneratePoint : BaseWidgetWithSObject
    {
        public Transform Point { get; private set; }

        protected ObstacleGeneratePoint(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Point = transform;
        }
        
        public void FindOutside(Transform outParent)
        {

        }
    }
}
