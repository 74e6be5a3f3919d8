/*
 * Root widget of the interaction; after the base lookup it finds the CameraPoint and GameManage
 * objects under its own transform and exposes them to other code.
 */
using UnityEngine;
using UnityEngine.UI;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8282
{
    public class Interaction_0x8282_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// Asset bundle name that this interaction uses for loading.
        /// </summary>
        public const string AB = AppAssetAB.ChineseCharacterLrAB;

        public GameObject CameraPoint { get; private set; }

        public GameObject GameManage { get; private set; }

        protected Interaction_0x8282_Widget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint=BaseView.FindObject("CameraPoint", transform);
            GameManage = BaseView.FindObject("GameManage", transform);
        }
    }
}
