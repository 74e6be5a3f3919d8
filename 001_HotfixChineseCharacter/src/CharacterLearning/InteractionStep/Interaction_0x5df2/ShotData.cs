/*
 * Holds a dictionary from a number to a state value. SetShotData inserts or overwrites an entry,
 * and CheckShotData reports whether no entry holds a given state. As a struct, its dictionary is
 * null until Init is called.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df2
{
    public struct ShotData
    {
        /// <summary>
        /// shotsnap_state_1,2状态alpha是1
        /// shotsnap_state_0状态alpha是0
        /// </summary>
        public Dictionary<int, int> _stateData;

        public void Init()
        {
            _stateData = new Dictionary<int, int>();
        }

        public void SetShotData(int caterNum, int state)
        {
            if (_stateData.ContainsKey(caterNum))
            {
                _stateData[caterNum] = state;
                return;
            }

            _stateData.Add(caterNum, state);
        }

        /// <summary>
        /// Returns true only when no stored value equals state; for example, with {1:2, 3:0},
        /// CheckShotData(0) is false and CheckShotData(1) is true.
        /// </summary>
        public bool CheckShotData(int state)
        {
            if (_stateData.ContainsValue(state))
                return false;

            return true;
        }
    }
}
