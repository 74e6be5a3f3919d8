/*
 * Widget that keeps the scene straw it is bound to and makes that straw its shake target with a
 * fixed shake size.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0304ItemWidget : HsGameItemBaseWidget
    {
      
        public Transform StrawTran { get; private set; }
        protected HsSiMaQian0304ItemWidget(Transform transform) : base(transform)
        {

        }

        public void SetItem(Transform item)
        {
            StrawTran = item;
            _shakeVec3 = new Vector3(0.3f,0.3f,0f);
            _shakeTran = item;
        }
    }
}
