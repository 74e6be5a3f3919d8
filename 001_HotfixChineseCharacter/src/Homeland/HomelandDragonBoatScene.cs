/*
 * Scene named HomelandDragonBoat with the normal tag. OnInit builds its view, passing the scene
 * in.
 */
using UnityEngine;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.Homeland
{
    public sealed class HomelandDragonBoatScene: HotfixScene
    {
        public const string READY = "HomelandDragonBoat.Ready";


        public override Tag SceneTag { get; } = XPI.Scene.Tag.Normal;

        protected override string SceneName()
        {
            return "HomelandDragonBoat";
        }

        protected override void OnInit()
        {
            // The view is built with the scene passed in, and no reference to it is kept here.
            new HomelandDragonBoatSceneView(this);
        }

        protected override void OnAwake()
        {

        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
