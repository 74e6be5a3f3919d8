/*
 * SetItem binds the widget to its straw, which the block animates on a right answer, and makes the
 * straw the shake target with a 0.3 x/y shake vector.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0304ItemWidget : HsGameItemBaseWidget
    {
        public Transform StrawTran { get; private set; }
        protected HsQuYuan0304ItemWidget(Transform transform) : base(transform)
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
