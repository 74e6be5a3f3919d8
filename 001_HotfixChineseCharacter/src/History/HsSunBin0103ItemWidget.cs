/*
 * Answer item that remembers the herb it stands for and points its inherited _shakeTran and
 * _shakeVec3 at that herb and (0.3, 0.3, 0).
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{

    public class HsSunBin0103ItemWidget : HsGameItemBaseWidget
    {
        public Transform StrawTran { get; private set; }

        protected HsSunBin0103ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            StrawTran = item;
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0);
            _shakeTran = item;
        }
    }
}
