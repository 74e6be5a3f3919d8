/*
 * Binds an answer widget to its scene straw, which the block then flies into the bag and which
 * this widget also uses as its shake target, with a 0.3 amplitude on x and y.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0103ItemWidget : HsGameItemBaseWidget
    {
        public Transform StrawTran { get; private set; }
        protected HsQuYuan0103ItemWidget(Transform transform) : base(transform)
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
