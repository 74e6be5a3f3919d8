/*
 * Item widget tied to one scene straw: SetItem stores the straw and points the inherited
 * _shakeTran and _shakeVec3 (0.3 on x and y) at it.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0402ItemWidget : HsGameItemBaseWidget
    {
        public Transform StrawTran { get; private set; }

        protected HsDuFu0402ItemWidget(Transform transform) : base(transform)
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
