/*
 * An item widget that keeps the stone it sits over and points the base shake fields at it.
 */
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsNvWa0205ItemWidget : HsGameItemBaseWidget
    {

        public Transform Stone{ get; private set; }

        protected HsNvWa0205ItemWidget(Transform transform) : base(transform)
        {
            
        }
        public void SetItem(Transform item)
        {
            Stone = item;
            // The shake size is 0.3 on each axis.
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0.3f);
            _shakeTran = item;

        }

    }
}
