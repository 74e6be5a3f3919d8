/*
 * Looks up the FireFly and CollectFireFly children by name under the view's transform in
 * InitFinder and exposes them as properties for the firefly step's code. Both stay null until
 * InitFinder has run.
 */
using System;
using Babybus.Evo.Gestures;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x866b
{
    public class Interaction_0x866b_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        #region 【Properties】
        public GameObject FireFly { get; private set; }
        public GameObject CollectFireFly { get; private set; }
        #endregion

        #region 【Protected Methods】

        protected Interaction_0x866b_Widget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            FireFly = BaseView.FindObject("FireFly", transform);
            CollectFireFly = BaseView.FindObject("CollectFireFly", transform);
        }
        #endregion
    }
}
