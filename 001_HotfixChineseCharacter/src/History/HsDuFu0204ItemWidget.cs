/*
 * Item widget that stores the straw it floats above and makes that straw its shake target with a
 * 0.3 by 0.3 shake.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0204ItemWidget : HsGameItemBaseWidget
    {
        public Transform StrawTran { get; private set; }
        protected HsDuFu0204ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            StrawTran = item;
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0f);
            _shakeTran = item;
        }
    }
}
