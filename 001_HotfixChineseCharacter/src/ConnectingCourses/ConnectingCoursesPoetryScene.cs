/*
 * Defines the hotfix scene that loads the scene named ConnectingCoursesPoetry under the default
 * tag; on init it builds its view with the scene passed in, awake does nothing, and dispose defers
 * to the base class.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public sealed class ConnectingCoursesPoetryScene : HotfixScene
    {
        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.Default;

        protected override string SceneName()
        {
            return "ConnectingCoursesPoetry";
        }

        protected override void OnInit()
        {
            var view = new ConnectingCoursesPoetrySceneView(this);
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
