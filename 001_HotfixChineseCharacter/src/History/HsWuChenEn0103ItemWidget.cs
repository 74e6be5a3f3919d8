/*
 * Item widget that remembers the flower it covers and makes that flower, not the widget, the
 * target of its 0.3-unit x/y shake.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWuChenEn0103ItemWidget : HsGameItemBaseWidget
    {
        protected HsWuChenEn0103ItemWidget(Transform transform) : base(transform)
        {
        }

        public Transform FlowerTran { get; private set; }

        public void SetItem(Transform item)
        {
            FlowerTran = item;
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0);
            _shakeTran = item;
        }
    }
}
