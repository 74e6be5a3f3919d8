using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// Scene view of the character learning lesson: the camera, the book and the root the
    /// recognise-step interactions are placed under, looked up by hierarchy path.
    /// </summary>
    public class CharacterLearningManagerSceneView : SceneView
    {
        public const string AB = "characterlearningmanager.seg/characterlearningmanager.unity";
        public GameObject MainCamera { get; private set; }
        public GameObject Book { get; private set; }
        public Transform InteractionStep_Transform { get; private set; }

        public CharacterLearningManagerSceneView(SScene scene)
        {
            // Lookups run before the mediator is created, because the mediator and its blocks read
            // these properties.
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new CharacterLearningManagerSceneMediator(this, scene);
            this.InitSceneMediator(mediator);
        }

        protected override void InitFinder()
        {
            MainCamera = FindObject("初始相机Point/MainCamera");
            Book = FindObject("Book");
            InteractionStep_Transform = FindObject("InteractionStep").transform;
        }
    }
}
