/*
 * Scene entry for the connecting-courses scene. OnInit creates the scene view, which in turn
 * builds the mediator. OnAwake turns off automatic readiness and maps the READY caster key to
 * Ready, and OnDispose removes that key again.
 */
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public sealed class ConnectingCoursesScene : HotfixScene
    {
        public const string READY = "ConnectingCoursesScene.Ready";
        
        public override Tag SceneTag => Tag.ConnectingCourses;
        
        protected override string SceneName()
        {
            return "ConnectingCourses";
        }
        protected override void OnInit()
        {
            new ConnectingCoursesSceneView(this);
        }

        protected override void OnAwake()
        {
            // With _autoReady off, the scene reaches Ready only when something casts READY through
            // AppCore.Caster.
            _autoReady = false;
            
            AppCore.Caster.Add(READY, Ready);
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            
            AppCore.Caster.Remove(READY);
        }
    }
}
