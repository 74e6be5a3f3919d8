/*
 * Binds a widget to one scene object through StrawTran and sets that object as _shakeTran, with
 * (0.3, 0.3, 0) as _shakeVec3.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0202ItemWidget : HsGameItemBaseWidget
    {
        public Transform StrawTran { get; private set; }
        protected HsBiSheng0202ItemWidget(Transform transform) : base(transform) { }
        public void SetItem(Transform item) 
        {
            StrawTran = item;
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0);
            _shakeTran = item;
        }
    }
}
