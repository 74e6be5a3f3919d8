/*
 * Sets up the story map scene. On awake it may hold back the scene's ready state until a READY
 * broadcast arrives, and on the first map entry it resets the Unity audio engine. On dispose it
 * takes the READY handler off again.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMapBaseScene : HotfixScene
    {
        public const string READY = "StoryMapScene.Ready";

        public override XPI.Scene.Tag SceneTag => XPI.Scene.Tag.StoryMap;

        protected override string SceneName() => "";

        protected override void OnInit()
        {
           
        }

        protected override void OnAwake()
        {
            var acProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME);
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            if ((gameProxy.MapEnterType == MapForceEnterType.识字通关_测试模块 && gameProxy.CourseExerciseCheckpoint > 0) || acProxy.IsFinishGame)
            {
                #region ARCard

                // With auto-ready off, the scene waits for the READY cast. This happens only when
                // the enter type is the test module with a checkpoint above 0, or when the AR card
                // game is finished.
                _autoReady = false;
                AppCore.Caster.Add(READY, Ready);
                #endregion
            }
            // The audio reset below runs only while GameProxy.hasEnterMap is false.
            // AudioSettings.Reset with the current configuration reinitialises Unity's audio
            // output.
            if (gameProxy.hasEnterMap) return;
            XPI.Log.Info("首次进入地图，调用音频引擎重置方法");
            AudioSettings.Reset(AudioSettings.GetConfiguration());
        }

        protected override void OnDispose()
        {
            AppCore.Caster.Remove(READY, Ready);
        }
    }
}
