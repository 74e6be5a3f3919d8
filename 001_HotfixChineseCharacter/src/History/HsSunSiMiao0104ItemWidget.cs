/*
 * Item widget that binds to one scene object, exposes it as Item, and makes that object the target
 * of the base-class shake.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunSiMiao0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform Item { get; private set; }
        protected HsSunSiMiao0104ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Item = item;
            // Shake amplitude is 0.3 on x and y, with none on z.
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0f);
            _shakeTran = item;
        }
    }
}
