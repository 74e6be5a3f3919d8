/*
 * Scene view for the final fight. The constructor first resolves the main camera and then creates
 * the FinalFightSceneMediator, passing itself as the view component.
 */
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class FinalFightSceneView : SceneView
    {
        public const string AB = "finalfight.seg/finalfight.unity";

        public Camera MainCam { get; private set; }

        public FinalFightSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            FinalFightSceneMediator mediator = new FinalFightSceneMediator(this, scene);
            this.InitSceneMediator(mediator);
        }

        protected override void InitFinder()
        {
            // MainCam is assigned only here, by the object name "Main Camera" looked up from this
            // view's transform.
            MainCam = FindObject("Main Camera", transform).GetComponent<Camera>();
        }
    }
}
