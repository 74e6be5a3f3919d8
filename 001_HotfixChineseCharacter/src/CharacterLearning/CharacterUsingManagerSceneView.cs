/*
 * Scene view that looks up the scene's camera and character object, then creates the mediator and
 * registers its proxies, commands and itself. The finder runs first so MainCamera is set before
 * the mediator, which reads it on registration, is built.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterUsingManagerSceneView : SceneView
    {
        public const string AB = "characterusingmanager.seg/characterusingmanager.unity";
        
        public GameObject MainCamera { get; private set; }
        public GameObject Duo_bao { get; private set; }

        
        public CharacterUsingManagerSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }
        
        protected override void InitMediator(SScene scene)
        {
            CharacterUsingManagerSceneMediator mediator = new CharacterUsingManagerSceneMediator(this, scene);
            PureMVCUtil.RegisterSceneProxy(this, mediator);
            PureMVCUtil.RegisterSceneCommand(this, mediator);
            PureMVCUtil.RegisterSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Duo_bao = FindObject("多宝");
            MainCamera = FindObject("CameraManager/MainCamera");
        }
    }
}
