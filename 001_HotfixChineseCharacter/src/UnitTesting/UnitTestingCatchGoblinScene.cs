/*
 * A scene named "UnitTestingCatchGoblin" whose OnInit builds its view by passing the scene itself.
 * The tag is left at its default, and awake and dispose do nothing.
 */
using Hotfix;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public sealed class UnitTestingCatchGoblinScene : HotfixScene
    {
        public override XPI.Scene.Tag SceneTag => default;

        protected override string SceneName()
        {
            return "UnitTestingCatchGoblin";
        }

        protected override void OnInit()
        {
            new UnitTestingCatchGoblinSceneView(this);
        }

        protected override void OnAwake()
        {

        }

        protected override void OnDispose()
        {
        }
    }
}
