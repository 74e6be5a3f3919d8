/*
 * Page widget for step 0x5173. Under its own transform it finds, by name, the camera point, the
 * node for the generated character texture, and the game root that Interaction_0x5173_Block wraps
 * in Close_GameTick.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5173
{
    public class Interaction_0x5173_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public Transform PlayCameraTrans { get; private set; }

        public GameObject CreatCharacterTexture { get; private set; }

        public GameObject GameStepTick { get; private set; }

        protected Interaction_0x5173_Widget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PlayCameraTrans = BaseView.FindObject("PlayCameraPoint", transform).transform;
            CreatCharacterTexture = BaseView.FindObject("CreatCharacterTexture", transform);
            GameStepTick = BaseView.FindObject("Game", transform);
        }
    }
}
