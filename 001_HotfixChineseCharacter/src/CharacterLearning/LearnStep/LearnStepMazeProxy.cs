/*
 * Holds the maze step's state for the learning flow by delegating to two proxies that it looks up
 * in OnRegistered: the shared learn-step proxy and the locally stored baby config proxy. Its
 * getters and SaveFirst must not be used before registration, because both references are only set
 * there. The map index uses an override held by the learn-step proxy and otherwise falls back to
 * the stored config.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class LearnStepMazeProxy : BaseProxy
    {
        public new const string NAME = "LearnStepMazeProxy";
        
        private LearnStepProxy _learnStepProxy;
        private StorageLocalBabyConfigProxy _localbabyConfigProxy;

        public LearnStepMazeProxy() : base(NAME)
        {
            
        }

        protected override void OnRegistered()
        {
            _learnStepProxy = AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy");
            _localbabyConfigProxy = AppCore.Facade.GetProxy<StorageLocalBabyConfigProxy>("StorageLocalBabyConfigProxy");
            
            // The returned value is discarded, so this call is made only for its effect on the
            // config proxy at registration time.
            _localbabyConfigProxy.GetSeed();
        }

        protected override void OnRemoved()
        {
           
        }

        public bool IsLearnStepFirstMazeEd
        {
            get { return _localbabyConfigProxy.IsLearnStepFirstMazeEd; }
        }

        /// <summary>
        /// 获得地图索引
        /// </summary>
        public int GetMapIndex()
        {
            // A value of -1 means there is no override. Any other value, including 0, wins: with
            // mazeCheatIndex 3 the stored map index is never read.
            if (_learnStepProxy.mazeCheatIndex != -1)
            {
                return _learnStepProxy.mazeCheatIndex;
            }
            return _localbabyConfigProxy.GetMapIndex();
        }

        /// <summary>
        /// 沉淀第一次点击迷宫
        /// </summary>
        public void SaveFirst()
        {
            _localbabyConfigProxy.SaveFirst();
        }
    }
}
