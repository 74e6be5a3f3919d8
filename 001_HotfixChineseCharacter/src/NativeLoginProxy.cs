/*
 * Snapshots learning and island settings from StorageBabyInfoProxy, then later writes that
 * snapshot back and sends it to the server in a SaveBabyConfigRequest. OnRegistered must run first
 * so both proxies are set. SetLearningSetTemp must run before CheckNewUserLearningSet, or the
 * check sees false and zero defaults.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter {
    public class NativeLoginProxy : BaseProxy {
        public const string NAME = "NativeLoginProxy";


        private StorageBabyInfoProxy _babyInfoProxy;
        private ConfigProxy _configProxy;

        /// <summary>
        /// Snapshot fields, filled only by SetLearningSetTemp and read by CheckNewUserLearningSet.
        /// </summary>
        private bool _isOpenRead;
        private bool _islandState;
        private int _homelandDuration;
        private int _homelandResTime;
        private int _homelandEnterState;

        public NativeLoginProxy() : base(NAME) {
        }


        protected override void OnRegistered() {
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
        }

        protected override void OnRemoved() {
        }

        public void SetLearningSetTemp() {
            _isOpenRead = _babyInfoProxy.LearningHasRead;
            _islandState = _babyInfoProxy.SpriteIslandState;
            _homelandDuration = _babyInfoProxy.HomelandDuration;
            _homelandResTime = _babyInfoProxy.HomelandRestDuration;
            _homelandEnterState = _babyInfoProxy.HomelandEnterState;
        }

        public void CheckNewUserLearningSet() {
            var hasChange = false;
            var dict = new Dictionary<string, object>();
            if (_isOpenRead) {
                // Three-value tuple whose first item is fixed to true, paired with the current
                // write and review flags.
                var learningLink = (true, _babyInfoProxy.LearningHasWrite, _babyInfoProxy.LearningHasReview);
                dict["LearningLink"] = learningLink;
                _babyInfoProxy.LearningHasRead = true;
                hasChange = true;
            }

            // Runs when the island is off, the enter state is nonzero, or either duration differs
            // from ConfigProxy. With the island on, enter state 0 and both durations equal to
            // config, the block is skipped.
            if (!_islandState || _homelandEnterState != 0 || _homelandDuration != _configProxy.homelandDuration ||
                _homelandResTime != _configProxy.homelandRestDuration) {
                // A true island state is sent as 0 and false as 1.
                dict["SpriteIslandState"] = _islandState ? 0 : 1;
                var spiritIslandConfig = (_homelandDuration, _homelandResTime, _homelandEnterState);
                dict["SpiritIslandConfig"] = spiritIslandConfig;
                _babyInfoProxy.SpriteIslandState = _islandState;
                _babyInfoProxy.HomelandDuration = _homelandDuration;
                _babyInfoProxy.HomelandRestDuration = _homelandResTime;
                _babyInfoProxy.HomelandEnterState = _homelandEnterState;
                hasChange = true;
            }

            // When neither block matched, no message is sent.
            if (!hasChange) {
                return;
            }

            // BabyID is added only when there is something to send.
            dict["BabyID"] = _babyInfoProxy.BabyId;
            var msg = new SaveBabyConfigRequest();
            msg.body = dict;
            var netProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            netProxy.SendGameMessage(msg, null, null);
        }
    }
}
