/*
 * Records the point that was entered, the newest learning point at that moment and the scene
 * entered. A later call can then tell whether the user came back from a lesson while still at
 * their frontier. SetEnterScene overwrites all three fields at once, and the copy constructor
 * gives an independent snapshot.
 */
namespace Hotfix.ChineseCharacter.StoryMap
{
    public class LastEnterSceneState
    {
        //上次进入day
        public int enterpoint;
        //当前最新 day
        public int currentLearningpoint; 
        //进入场景
        public SceneState enterScene;

        public LastEnterSceneState()
        {

        }

        public LastEnterSceneState(int point, int currentPoint,SceneState scene)
        {
            enterpoint = point;
            currentLearningpoint = currentPoint;
            enterScene = scene;
        }

        public LastEnterSceneState(LastEnterSceneState sceneState)
        {
            enterpoint = sceneState.enterpoint;
            currentLearningpoint = sceneState.currentLearningpoint;
            enterScene = sceneState.enterScene;
        }

        /// <summary>
        /// 设置进入场景
        /// </summary>
        /// <param name="scene"></param>
        /// <param name="clickPoint"></param>
        /// <param name="currentLearnCheckpoint"></param>
        public void SetEnterScene(SceneState scene, int clickPoint, int currentLearnCheckpoint)
        {
            enterpoint = clickPoint;
            currentLearningpoint = currentLearnCheckpoint;
            enterScene = scene;
        }

        /// <summary>
        /// 检测是否返回学习
        /// </summary>
        public bool CheckIsLearningBack(int currentLearnCheckpoint)
        {
            if (enterScene != SceneState.课程)
            {
                return false;
            }
            
            ///返回课程：进入课程的点位等于 ①最大关卡 ②数据存储关卡
            else
            {
                // All three must match, e.g. entered 5, newest 5, passed 5 gives true, while
                // passed 6 (progress moved on) gives false.
                return enterpoint == currentLearningpoint && enterpoint == currentLearnCheckpoint;
            }
        }
    }
}
