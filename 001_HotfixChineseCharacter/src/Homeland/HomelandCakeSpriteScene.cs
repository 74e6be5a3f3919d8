/*
 * Scene class reporting the Main tag and name HomelandCakeSprite; on init it builds its view,
 * passing itself, while awake and dispose do nothing.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland{
    public sealed class HomelandCakeSpriteScene: HotfixScene{
        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.Main;

        protected override string SceneName() => "HomelandCakeSprite";


        protected override void OnInit(){
            new HomelandCakeSpriteSceneView(this);
        }

        protected override void OnAwake()
        {
        }

        protected override void OnDispose(){
        }
    }
}
