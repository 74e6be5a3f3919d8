/*
 * Gives the interaction code three scene objects of this interaction's prefab, found by name under
 * the widget's own transform after the base lookups, plus that prefab's asset bundle path in AB.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e6
{
    [AddComponentMenu("")]
    public class Interaction_0x65e6_Widget : InteractionBaseWidget
    {
        #region view properties

        public const string AB = "interaction/prefab/interaction_0x65e6.ab";
        
        /// <summary>
        /// Each property is assigned only in InitFinder and is null until it runs.
        /// </summary>
        public GameObject PlayCameraPoint { get; private set; }
        public GameObject Obstacles { get; private set; }
        public GameObject FallingEffect { get; private set; }
        #endregion
        protected Interaction_0x65e6_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
            Obstacles = BaseView.FindObject("Obstacles", transform);
            FallingEffect = BaseView.FindObject("通用水花效果02", transform);
        }
    }
}
