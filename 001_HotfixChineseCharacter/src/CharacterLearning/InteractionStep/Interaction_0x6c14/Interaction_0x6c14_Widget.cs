/*
 * Looks up this interaction's child objects by name when its finder runs and wraps
 * CreatCharacterTexture in a CreatCharacterTextureWidget.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c14
{
    public class Interaction_0x6c14_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        public GameObject Qi { get; private set; }
        public GameObject HitOrange { get; private set; }
        public GameObject CreatCharacterTexture { get; private set; }
        public CreatCharacterTextureWidget CreatCharacterTexture_Widget { get; private set; }
        protected Interaction_0x6c14_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Qi = BaseView.FindObject("气", transform);
            HitOrange = BaseView.FindObject("[发射气球打橘子]", transform);
            CreatCharacterTexture = BaseView.FindObject("CreatCharacterTexture", transform);
            // Created during InitFinder, so the widget exists as soon as the finder has run,
            // alongside the other lookups.
            CreatCharacterTexture_Widget = AddWidget<CreatCharacterTextureWidget>(CreatCharacterTexture.transform);
        }
    }
}
