/*
 * Root widget for this interaction: InitFinder locates the play camera point, character effect and
 * game objects by name, and Initialize attaches a camera shadow widget.
 */
using Babybus.Evo.ScreenAdapter;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x722a
{
    public class Interaction_0x722a_Widget : InteractionBaseWidget
    {
        public const System.String AB = null;
        public GameObject PlayCameraTrans{ get; private set; }
        
        public GameObject CharacterEffect{ get; private set; }
        
        public GameObject Game{ get; private set; }
        /// <summary>
        /// The shadow widget is added after base setup, on the child named for the real-time camera
        /// projection.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            this.AddWidget<CameraShadowWidget>(BaseView.FindObject("[实时相机投影]", transform).transform);
        }

        protected Interaction_0x722a_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PlayCameraTrans = BaseView.FindObject("PlayCameraPoint", transform);
            CharacterEffect = BaseView.FindObject("字特效", transform); 
            Game = BaseView.FindObject("Game", transform); 
        }
    }
}
