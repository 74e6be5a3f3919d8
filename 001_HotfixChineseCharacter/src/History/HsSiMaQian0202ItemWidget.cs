/*
 * Ties the scene slip to one answer item and makes it the shake target, shaking by 0.3 on x and y.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0202ItemWidget : HsGameItemBaseWidget
    {
        public Transform Bamboo { get; private set; }
        protected HsSiMaQian0202ItemWidget(Transform transform) : base(transform)
        {

        }
        public void SetItem(Transform item)
        {
            Bamboo = item;
            _shakeVec3 = new Vector3(0.3f,0.3f,0);
            _shakeTran = item;
        }
    }
}
