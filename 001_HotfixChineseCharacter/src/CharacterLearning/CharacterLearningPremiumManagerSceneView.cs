/*
 * Binds the scene's objects by hierarchy path and then creates the scene's mediator. The
 * constructor looks the objects up before building the mediator. This is because the mediator
 * reads MainCamera and BackgroundObj from this view, so they must be set by the time it gets the
 * view.
 */
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterLearningPremiumManagerSceneView : SceneView
    {
        public const string AB = "characterlearningpremiummanager.seg/characterlearningpremiummanager.unity";
        public GameObject MainCamera { get; private set; }
        public GameObject Book { get; private set; }
        public Transform PremiumInteractionStep_Transform { get; private set; }
        public GameObject BackgroundObj { get; private set; }
        
        public CharacterLearningPremiumManagerSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new CharacterLearningPremiumManagerSceneMediator(this, scene);
            this.InitSceneMediator(mediator);
        }

        protected override void InitFinder()
        {
            MainCamera = FindObject("初始相机Point/MainCamera");
            Book = FindObject("Book");
            BackgroundObj = FindObject("新字教学-背景");
            // Only this lookup dereferences its result at once, to keep the Transform rather than
            // the GameObject.
            PremiumInteractionStep_Transform = FindObject("PremiumInteractionStep").transform;
        }
    }
}
