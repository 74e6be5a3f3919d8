/*
 * Finds six child objects under the interaction's transform when InitFinder runs and exposes them
 * as read-only properties, which the block uses to run its animations. The paths that contain "/"
 * are looked up as nested children of that transform.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x56db
{
    public class Interaction_0x56db_Widget : InteractionBaseWidget
    {
        public const string AB = "ch_jxjy_ab/ab/d17a8a39a85ec48e48ab886b2f79b836.ab";

        protected Interaction_0x56db_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            MakeWindow = FindObject("[制作窗户]", transform);
            DisapearEffect = FindObject("牛消失特效 (2)", transform);
            // SmokeEffect and Window are nested under MakeWindow's object, so changing the prefab
            // hierarchy breaks these paths.
            SmokeEffect = FindObject("[制作窗户]/窗户/窗户中心/新汉字-新字教学-第8课道具-窗户玻璃/烟雾效果", transform);
            BrokenWindow = FindObject("新字教学-四-坏窗户", transform);
            Window = FindObject("[制作窗户]/窗户", transform);
            Boy = FindObject("男孩 (2)", transform);
        }

        /// <summary>
        /// These properties are assigned only in InitFinder, so they hold nothing until it has run.
        /// </summary>
        public GameObject MakeWindow { get; private set; }
        public GameObject DisapearEffect { get; private set; }
        public GameObject SmokeEffect { get; private set; }
        public GameObject BrokenWindow { get; private set; }
        public GameObject Window { get; private set; }
        public GameObject Boy { get; private set; }
    }
}
