/*
 * Item widget that keeps the scene object it stands for and makes that object its shake target,
 * with a fixed 0.3 x/y shake.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform ZongziTran { get; private set; }

        protected HsSiMaQian0104ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            ZongziTran = item;
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0f);
            _shakeTran = item;
        }
    }
}
