/*
 * Resolves the interaction's root child objects by name when the finder runs, and attaches a
 * CreatCharacterTextureWidget to the texture object; both are exposed through read-only
 * properties.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51ac
{
    /// <summary>
    /// 子组件控制类
    /// </summary>
    public class Interaction_0x51ac_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject Da_xue_ren { get; private set; }
        public GameObject CreatCharacterTexture { get; private set; }
        public CreatCharacterTextureWidget CreatCharacterTexture_Widget { get; private set; }

        protected Interaction_0x51ac_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Da_xue_ren = BaseView.FindObject("[打雪人]", transform);
            CreatCharacterTexture = BaseView.FindObject("CreatCharacterTexture", transform);
            // The widget is created during the finder pass, so it exists as soon as InitFinder has
            // run.
            CreatCharacterTexture_Widget = AddWidget<CreatCharacterTextureWidget>(CreatCharacterTexture.transform);
        }
    }
}
