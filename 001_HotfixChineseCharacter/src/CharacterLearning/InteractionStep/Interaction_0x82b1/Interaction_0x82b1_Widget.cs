/*
 * Scene widget for this interaction. It holds the scene prefab path and finds, by name under this
 * transform, the flower minigame root and its off-screen marker.
 */
using Babybus.Evo.RemoteControl;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public class Interaction_0x82b1_Widget : InteractionBaseWidget
    {
        protected Interaction_0x82b1_Widget(Transform transform) : base(transform)
        {
        }
        public const string AB = "z_0x82b1.seg/prefab/interaction_0x82b1_scene.prefab";
        public GameObject FlowerGame { get; private set; }
        public GameObject OutScreenPos { get; private set; }

        protected override void InitFinder()
        {
            base.InitFinder();
            FlowerGame = BaseView.FindObject("花_小游戏", transform);
            OutScreenPos = BaseView.FindObject("花_小游戏/花Cut/OutScreenPos", transform);
        }
    }
}
