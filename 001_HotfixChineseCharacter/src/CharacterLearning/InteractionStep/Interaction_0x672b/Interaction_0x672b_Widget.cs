/*
 * Looks up the step's scene objects by path below the widget's own transform: the character root,
 * the catching area, its hats container, a camera point, and one more object under the character.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672b
{
    public class Interaction_0x672b_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        
        public GameObject MuElf { get; private set; }
        public GameObject Dj { get; private set; }
        public GameObject CatchHat { get; private set; }
        public GameObject Hats { get; private set; }
        public GameObject CameraPoint { get; private set; }
        protected Interaction_0x672b_Widget(Transform transform) : base(transform) { }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            
            MuElf = BaseView.FindObject("木精灵", transform);
            Dj = BaseView.FindObject("木精灵/汉字新字教学@木精灵__NOani_0/_dj", transform);
            CatchHat = BaseView.FindObject("[接帽子]", transform);
            // The block takes children 0 to 3 of this object as the four hats.
            Hats = BaseView.FindObject("[接帽子]/帽子们", transform);
            CameraPoint = BaseView.FindObject("[接帽子]/相机点", transform);
        }
    }
}
