/*
 * Binds an answer widget to the stone it sits over and makes that stone the transform that shakes,
 * by 0.3 on x and y.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLuBan0402ItemWidget : HsGameItemBaseWidget
    {
        public Transform Stone { get; private set; }

        protected HsLuBan0402ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Stone = item;
            _shakeVec3 = new Vector3(0.3F,0.3F,0);
            _shakeTran = item;
        }
    }
}
