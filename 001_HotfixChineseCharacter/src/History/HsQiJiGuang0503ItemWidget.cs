/*
 * Item widget that keeps the scene prop it stands over as Effect and makes that prop, with a 0.3
 * x/y amount, the target of its shake.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0503ItemWidget : HsGameItemBaseWidget
    {
        protected HsQiJiGuang0503ItemWidget(Transform transform) : base(transform)
        {
        }

        public Transform Effect { get; private set; }

        public void SetItem(Transform item)
        {
            Effect = item;
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0);
            _shakeTran = item;
        }
    }
}
