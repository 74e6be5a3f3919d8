/*
 * Item widget that records the straw it stands for and makes that straw its shake target, with a
 * shake vector of (0.3, 0.3, 0).
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiShi0402ItemWidget : HsGameItemBaseWidget
    {
        public Transform StrawTran { get; private set; }

        protected HsXiShi0402ItemWidget(Transform transform) : base(transform)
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
